/*
 * Panel that paints itself as a note: a filled five-sided shape whose bottom-right corner is cut
 * diagonally, with a triangle in the fold colour filling the cut. The shape follows the panel's
 * current size on every paint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CALVILIO.POS.MenuApplication.Mini
{
    /// <summary>
    /// A yellow sticky note that holds the demo's days-left text and buy link.
    /// </summary>
    public class PostIt : Panel
    {
        private static readonly Color NoteColor = Color.FromArgb(255, 246, 143);
        private static readonly Color FoldColor = Color.FromArgb(222, 210, 96);
        private const int FOLD_SIZE = 20;

        public PostIt()
        {
            // Double buffering with all painting done in WM_PAINT keeps redraws from flickering,
            // and ResizeRedraw repaints the whole note on resize, because the corner positions
            // depend on Width and Height.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The note with its bottom-right corner folded over.
            int w = Width - 1, h = Height - 1;
            // For a 101×61 panel, w=100 and h=60: the right edge runs down to (100,40), cuts
            // across to (80,60) and returns along the bottom to (0,60).
            var note = new[]
                       {
                           new Point(0, 0), new Point(w, 0), new Point(w, h - FOLD_SIZE),
                           new Point(w - FOLD_SIZE, h), new Point(0, h)
                       };
            // The triangle between the cut and the point (w-20, h-20); it is filled after the
            // outline, so it is drawn over the pen line along the diagonal.
            var fold = new[] { new Point(w, h - FOLD_SIZE), new Point(w - FOLD_SIZE, h - FOLD_SIZE), new Point(w - FOLD_SIZE, h) };

            using (var noteBrush = new SolidBrush(NoteColor))
            using (var foldBrush = new SolidBrush(FoldColor))
            using (var pen = new Pen(FoldColor))
            {
                e.Graphics.FillPolygon(noteBrush, note);
                e.Graphics.DrawPolygon(pen, note);
                e.Graphics.FillPolygon(foldBrush, fold);
            }
        }
    }
}
