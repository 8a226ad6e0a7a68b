/*
 * Computes the midpoints of a label's four edges, either from a LabelControl's layout inside a
 * window or from a given position and size, so arrows can be tested against them.
 */
using landeVel.CustomControls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace landeVel.Checking
{
    // Represents the top,bottom,left and right points of Label controls, to check if arrows are overlaping Labels. (Form must be visible).
    public class LabelPoints
    {
        #region ---------- Properties ----------

        public Point Top;
        public Point Bottom;
        public Point Left;
        public Point Right;
        #endregion

        #region ---------- Constructors ----------

        /// <summary>
        /// Starts all four points at (0,0); the other constructors chain here first and then
        /// overwrite each point.
        /// </summary>
        public LabelPoints()
        {
            Top = new Point();
            Bottom = new Point();
            Left = new Point();
            Right = new Point();
        }

        public LabelPoints(LabelControl _control, Window _root) : this()
        {
            // Maps the control's own origin into window coordinates. For example, origin (10,20),
            // width 100 and height 30 give Top (60,20), Bottom (60,50), Left (10,35) and Right
            // (110,35).
            var point = _control.TransformToAncestor(_root).Transform(new Point(0, 0));

            Top = new Point(point.X + (_control.ActualWidth / 2), point.Y);
            Bottom = new Point(point.X + (_control.ActualWidth / 2), point.Y + _control.ActualHeight);
            Left = new Point(point.X, point.Y + (_control.ActualHeight / 2));
            Right = new Point(point.X + _control.ActualWidth, point.Y + (_control.ActualHeight / 2));
        }

		// Getting position from LabelControl imposible if form is not loaded.
		public LabelPoints(double _locationX, double _locationY, double _height, double _width): this()
		{
			// Height comes before width in the parameters, so callers must pass them in that
			// order.
			Top = new Point(_locationX + (_width / 2), _locationY);
            Bottom = new Point(_locationX + (_width / 2), _locationY + _height);
            Left = new Point(_locationX , _locationY + (_height / 2));
            Right = new Point(_locationX + _width, _locationY + (_height / 2));
        }
        #endregion
    }
}
