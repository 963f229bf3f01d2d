/* Stand-in for the hardware key (dongle) driver that 008_Rockey4ND binds by DllImport.
   It is a device, so it is not rebuilt: the driver initialises and every key call answers
   as if no key is plugged in. */

#define NO_KEY 3

unsigned short R4ND_Init(void)
{
	return 0;
}

unsigned short Rockey(unsigned short function, unsigned short *handle, unsigned int *lp1,
	unsigned int *lp2, unsigned short *p1, unsigned short *p2, unsigned short *p3,
	unsigned short *p4, unsigned char *buffer)
{
	return NO_KEY;
}
