/*
 * Draws an image button that looks transparent by first painting its parent's pixels, then one of
 * three images. Mouse events set the hover and pushed flags and invalidate the control. OnPaint
 * picks the image from those flags, and pushed wins over hover. The Text, BackColor and Cursor
 * setters discard their values, so the look stays fixed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CALVILIO.POS.MenuApplication.Mini
{
    public class CoolButton : Control
    {
        /// <summary>
        /// Every image is stretched to this size in pixels, and the bounds are forced to it at
        /// design time.
        /// </summary>
        private const int FIXED_WIDTH = 230;
        private const int FIXED_HEIGHT = 83;

        private bool pushed;
        private bool hover;

        public CoolButton()
        {
            // Double buffering with AllPaintingInWmPaint keeps the parent repaint and the image
            // drawing from flickering.
            SetStyle(ControlStyles.SupportsTransparentBackColor | 
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer | 
                ControlStyles.OptimizedDoubleBuffer, true);

            AutoSize = false;
            base.BackColor = Color.Transparent;
            pushed = false;
            hover = false;
            base.Text = String.Empty;
        }

        #region Override props

        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            // The value is discarded, so the back color stays the Transparent set in the
            // constructor.
            set
            {
            }
        }

        public override String Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                
            }
        }

        #endregion

        #region New props

        public Image BackgroundImagePushed { get; set; }

        public Image BackgroundImageHover { get; set; }

        #endregion

        #region Override methods

        /// <summary>
        /// Width and height are forced to 230x83 only in the designer. At run time any bounds are
        /// accepted, but images are still drawn at 230x83.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (!DesignMode)
            {
                base.SetBoundsCore(x, y, width, height, specified);
                return;
            }

            base.SetBoundsCore(x, y, FIXED_WIDTH, FIXED_HEIGHT, specified);
        }

        #endregion

        private void PaintParentBackground(PaintEventArgs e)
        {
            if (Parent != null)
            {
                // The rect is in the parent's coordinates. Translating by its negative location
                // moves the parent's drawing onto the control. For a control at (10,20), the
                // parent's point (10,20) is drawn at (0,0).
                Rectangle rect = new Rectangle(Left, Top, Width, Height);

                // Translate the graphics object to the control's location.
                e.Graphics.TranslateTransform(-rect.X, -rect.Y);

                // The finally block undoes the translation, so the image drawing that follows uses
                // the control's own coordinates.
                try
                {
                    using (PaintEventArgs e2 = new PaintEventArgs(e.Graphics, rect))
                    {
                        e2.Graphics.SetClip(rect);
                        InvokePaintBackground(Parent, e2);
                        InvokePaint(Parent, e2);
                    }
                }
                finally
                {
                    // Translate the graphics back to it's original coordinates.
                    e.Graphics.TranslateTransform(rect.X, rect.Y);
                }
            }
            else
                e.Graphics.FillRectangle(SystemBrushes.Control, ClientRectangle);
        }

        /// <summary>
        /// Left empty so the base class does not fill the background. OnPaint paints the parent's
        /// pixels instead.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintParentBackground(e);

            #region Paint pushed/hover state images

            Image image = null;
            // When the button is pressed while the mouse is over it, the pushed image is shown.
            if (pushed)
            {
                image = BackgroundImagePushed;
            }
            else if (hover)
            {
                image = BackgroundImageHover;
            }
            else
            {
                image = BackgroundImage;
            }

            // A null image for the current state leaves only the parent's background visible.
            if (image != null)
                e.Graphics.DrawImage(image, 0, 0,FIXED_WIDTH,FIXED_HEIGHT);
            #endregion
        }

        /// <summary>
        /// Always returns the hand cursor, and the setter is ignored.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                return Cursors.Hand;
            }
            set
            {
                
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Invalidate makes OnPaint run again with the new flag.
            pushed = true;
            Invalidate();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pushed = false;
            Invalidate();
            base.OnMouseUp(mevent);
        } 
    }
}
