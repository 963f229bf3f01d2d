namespace ILOG.Views.Windows.Forms
{
    using System;
    using System.Drawing;

    /// <summary>
    /// A table column showing images in its cells, side by side from the left, each with its
    /// own tooltip area.
    /// </summary>
    public abstract class ImageTableColumn : TableColumn
    {
        private const int Spacing = 2;

        protected ImageTableColumn()
        {
        }

        /// <summary>
        /// The images of a row, or null.
        /// </summary>
        protected abstract Image[] GetImages(int rowIndex);

        // The places of the images of a row, relative to the cell.
        private Rectangle[] GetImageBounds(int rowIndex, Image[] images)
        {
            int height = Table.GetRowHeight(rowIndex);
            Rectangle[] bounds = new Rectangle[images == null ? 0 : images.Length];
            int x = Spacing;
            for (int i = 0; i < bounds.Length; i++)
            {
                Size size = images[i].Size;
                bounds[i] = new Rectangle(x, (height - size.Height) / 2, size.Width, size.Height);
                x += size.Width + Spacing;
            }
            return bounds;
        }

        /// <summary>
        /// The image of a row at a point relative to its cell, or null.
        /// </summary>
        public Image PointToImage(int rowIndex, Point p)
        {
            Image[] images = GetImages(rowIndex);
            Rectangle[] bounds = GetImageBounds(rowIndex, images);
            for (int i = 0; i < bounds.Length; i++)
            {
                if (bounds[i].Contains(p))
                    return images[i];
            }
            return null;
        }

        /// <summary>
        /// One tooltip area per image.
        /// </summary>
        public override Rectangle[] GetToolTipAreas(int rowIndex)
        {
            return GetImageBounds(rowIndex, GetImages(rowIndex));
        }

        protected internal override void Paint(Graphics g, Rectangle bounds, int rowIndex, Brush background,
            Brush foreground, Font font, bool isRightToLeft)
        {
            if (background != null)
                g.FillRectangle(background, bounds);
            Image[] images = GetImages(rowIndex);
            Rectangle[] places = GetImageBounds(rowIndex, images);
            for (int i = 0; i < places.Length; i++)
            {
                Rectangle place = places[i];
                place.Offset(bounds.X, bounds.Y);
                g.DrawImage(images[i], place);
            }
        }
    }
}
