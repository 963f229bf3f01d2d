// Runs 007's Installer the way installutil drives it (Install, then Commit), with the parameters it reads given
// as name=value. Mono's installutil passes no parameters to an installer and Mono's InstallContext lower-cases
// their values, so they are set on the installer's context here.
//   csharp -r:007_PMSetup/bin/Debug/PMSetup.dll -r:System.Configuration.Install.dll -s scripts/install.csx database=PM ...
using System.Configuration.Install;

var installer = new PMSetup.Installer();
installer.Context = new InstallContext();
foreach (string arg in Args)
	installer.Context.Parameters[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
var state = new Hashtable();
installer.Install(state);
installer.Commit(state);
