/*
 * Builds a flow chart of script commands in a WPF window: when the window loads, each command
 * becomes a coloured label stacked down a grid, and the jumps between commands are drawn as
 * coloured curves. The command list passed to the constructor is laid out first, recording one
 * position entry per command. The second pass reads those entries by each command's Index to
 * connect a command to its NextPointers targets. The curves are collected into seven colour lists
 * and added to the grid as one Path each. Failures in either pass are logged through Tracer
 * instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using microsensys.DevTools;
using System.Windows.Shapes;
using landeVel.CustomControls;
using System.Windows.Media;

namespace landeVel.Checking
{
	public partial class CheckWindow : System.Windows.Window
	{
		#region constructor

		public CheckWindow()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Copies the given commands into a list of its own, so the window keeps its commands in
		/// the array's order; Window_Loaded needs this list, and with the parameterless constructor
		/// it stays null.
		/// </summary>
		public CheckWindow(CheckCMD[] _cmds) : this()
		{
			m_cmds = new List<CheckCMD>();
			m_cmds.AddRange(_cmds);
		}

		#endregion constructor

		#region methods

		/// <summary>
		/// Two passes that must run in this order: label layout fills points, and the curve pass
		/// reads points by command Index. For example, a jump from command 3 to command 13 uses
		/// entries 3 and 13.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				List<LabelPoints> points = new List<LabelPoints>();

				// Labels sit in one column 325 pixels from the left of the grid, each 200 wide;
				// the top offset grows as labels are placed.
				double labelTopStart    = 10;
				double labelHeight      = 20;
				double labelLeftStart   = 325;
				double labelWidth       = 200;


				foreach (CheckCMD cmd in m_cmds)
				{
					LabelControl labelCtrl = new LabelControl();
					labelCtrl.Index = cmd.Index;
					labelCtrl.LabelText = cmd.LabelText;
					labelCtrl.Width = labelWidth;
					labelCtrl.HorizontalAlignment = HorizontalAlignment.Left;
					labelCtrl.VerticalAlignment = VerticalAlignment.Top;
					labelCtrl.Margin = new Thickness(labelLeftStart, labelTopStart, 0, 0);

					// The stored height is the label height plus 5, giving 25 in this entry.
					points.Add(new LabelPoints(labelLeftStart, labelTopStart, labelHeight + 5, labelWidth));

					switch (cmd.Type)
					{
						case CommandList.Branch:
							{
								if (cmd.NextPointers.Count > 0)
								{
									labelCtrl.Background = Brushes.LightGreen;
								}
								else
								{
									labelCtrl.Background = Brushes.LightSlateGray;
								}
								// These block types leave one more label height below them (50
								// pixels in all, 30 for the others); Index-based lookups into points
								// rely on that one entry per command regardless of type.
								labelTopStart += labelHeight;
								break;
							}
						case CommandList.IfBranch:
							{
								labelCtrl.Background = Brushes.LightSeaGreen;
								labelTopStart += labelHeight;
								break;
							}
						case CommandList.ShowMenu:
							{
								labelCtrl.Background = Brushes.LightSkyBlue;
								labelTopStart += labelHeight;
								break;
							}
						case CommandList.StopScript:
							{
								labelCtrl.Background = Brushes.LightCoral;
								labelTopStart += labelHeight;
								break;
							}
						default:
							{
								labelCtrl.Background = Brushes.LightYellow;
								break;
							}
					}

					grid_Controls.Children.Add(labelCtrl);

					// Every label advances the next top by 30 on top of any extra 20 added in the
					// switch, so three plain commands start at 10, 40 and 70.
					labelTopStart += labelHeight + 10;
				}

				// Curve bulge settings: spaceRightStart is the smallest sideways offset of a jump
				// curve and spaceRightLimit the largest; spaceByPointer times incrementator gives
				// 16 pixels of offset per command of jump distance.
				double lineYIncrement = 100;

				double spaceByPointer = 20;
				double spaceRightStart = 70;
				double spaceRightLimit = 700;
				double incrementator = 0.8;

				// One list per stroke colour; each entry holds the start point, the bulge point
				// and the end point of one curve.
				List<Point[]> blackLines = new List<Point[]>();
				List<Point[]> greenLines = new List<Point[]>();
				List<Point[]> redLines = new List<Point[]>();
				List<Point[]> blueLines = new List<Point[]>();

				List<Point[]> purpleLines = new List<Point[]>();
				List<Point[]> aquaLines = new List<Point[]>();
				List<Point[]> goldLines = new List<Point[]>();

				// Counts commands seen in the curve pass; see the reset below.
				int counter = 0;

				try
				{
					foreach (CheckCMD cmd in m_cmds)
					{
						// Menu commands fan out up to four targets with a fixed offset,
						// alternating left and right sides: blue and aqua on the left, purple and
						// gold on the right. Targets beyond the fourth get no curve.
						if (cmd.Type == CommandList.ShowMenu)
						{
							for (int i = 0; i < cmd.NextPointers.Count; i++)
							{
								switch (i)
								{
									case 0:
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Left;
											points1[2] = points[cmd.NextPointers[i]].Left;
											// With the starting values the offset is 70 + 100 =
											// 170 pixels; after the widening below it is 200.
											double increment = spaceRightStart + lineYIncrement;
											points1[1] = new Point(Math.Abs(points1[0].X) - increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));
											blueLines.Add(points1);


											break;
										}
									case 1:
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Right;
											points1[2] = points[cmd.NextPointers[i]].Right;
											double increment = spaceRightStart + lineYIncrement;
											points1[1] = new Point(Math.Abs(points1[0].X) + increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));
											purpleLines.Add(points1);

											break;
										}
									case 2:
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Left;
											points1[2] = points[cmd.NextPointers[i]].Left;
											double increment = spaceRightStart + lineYIncrement;
											points1[1] = new Point(Math.Abs(points1[0].X) - increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));
											aquaLines.Add(points1);

											break;
										}
									case 3:
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Right;
											points1[2] = points[cmd.NextPointers[i]].Right;
											double increment = spaceRightStart + lineYIncrement;
											points1[1] = new Point(Math.Abs(points1[0].X) + increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));
											goldLines.Add(points1);

											break;
										}
								}
							}
						}
						else
						{

							// Other commands draw by target count: none draws nothing, one draws a
							// single curve, two draw a green and a red curve, and more than two
							// draw nothing.
							switch (cmd.NextPointers.Count)
							{
								case 0:
									{
										break;
									}
								case 1:
									{
										// A jump to the very next command is drawn as a short
										// black curve from the bottom of this label to the top of
										// the next one.
										if (cmd.NextPointers[0] == cmd.Index + 1)
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Bottom;
											points1[2] = points[cmd.NextPointers[0]].Top;
											// The bulge point sits directly above the target's top
											// point, halfway between the two labels vertically.
											points1[1] = new Point(Math.Abs(points1[2].X) - 0, points1[0].Y + Math.Abs(points1[2].Y - points1[0].Y) / 2);

											blackLines.Add(points1);
										}
										else
										{
											Point[] points1 = new Point[3];

											points1[0] = points[cmd.Index].Right;
											points1[2] = points[cmd.NextPointers[0]].Right;

											// The offset grows with the jump distance and is
											// clamped. A jump of 10 commands gives 10 × 0.8 × 20 =
											// 160; a jump of 3 gives 48, raised to 70; a jump of
											// 50 gives 800, cut to 700.
											double pointer = (Math.Abs(cmd.Index - cmd.NextPointers[0]) * incrementator);
											double increment = spaceByPointer * pointer;
											if(increment < spaceRightStart)
											{
												increment = spaceRightStart;
											}

											if(increment > spaceRightLimit)
											{
												increment = spaceRightLimit;
											}
											points1[1] = new Point(Math.Abs(points1[0].X) + increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));


											greenLines.Add(points1);
										}
										break;
									}
								// Two-target commands place the first target's curve on the right
								// in green and the second target's curve on the left in red. This
								// keeps the two branches apart visually.
								case 2:
									{

										Point[] points1 = new Point[3];

										points1[0] = points[cmd.Index].Right;
										points1[2] = points[cmd.NextPointers[0]].Right;
										double pointer = (Math.Abs(cmd.Index - cmd.NextPointers[0]) * incrementator);
										double increment = spaceByPointer * pointer;
										if (increment < spaceRightStart)
										{
											increment = spaceRightStart;
										}
										if (increment > spaceRightLimit)
										{
											increment = spaceRightLimit;
										}
										points1[1] = new Point(Math.Abs(points1[0].X) + increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));
										greenLines.Add(points1);


										points1 = new Point[3];

										points1[0] = points[cmd.Index].Left;
										points1[2] = points[cmd.NextPointers[1]].Left;
										pointer = (Math.Abs(cmd.Index - cmd.NextPointers[1]) * incrementator);
										increment = spaceByPointer * pointer;
										if (increment < spaceRightStart)
										{
											increment = spaceRightStart;
										}
										if (increment > spaceRightLimit)
										{
											increment = spaceRightLimit;
										}
										points1[1] = new Point(Math.Abs(points1[0].X) - increment, Math.Min(points1[0].Y, points1[2].Y) + (Math.Abs(points1[2].Y - points1[0].Y) / 2));

										redLines.Add(points1);

										break;
									}
							}
						}

						counter++;
						// After every 21 commands the minimum offset becomes 100 and stays there,
						// so curves of later commands swing wider than those of the first 21.
						if(counter > 20)
						{
							spaceRightStart = 100;
							counter = 0;
						}
					}
				}
				catch
				{
					// An exception here, such as an Index or target with no entry in points, ends
					// the pass; curves collected before it are still drawn below.
					Tracer.WriteLine("CheckWindow Exception generating points");
				}

				PathGeometry blackGeo = new PathGeometry();
				PathGeometry greenGeo = new PathGeometry();
				PathGeometry redGeo = new PathGeometry();
				PathGeometry blueGeo = new PathGeometry();

                PathGeometry purpleGeo= new PathGeometry();
                PathGeometry aquaGeo = new PathGeometry();
				PathGeometry goldGeo = new PathGeometry();

				foreach (Point[] points1 in blackLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					// The cubic Bezier uses the start point as its first control point and the
					// bulge point as its second, so the curve leaves the label and bends toward
					// the bulge before it ends at the target.
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					blackGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in greenLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					greenGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in redLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					redGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in blueLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					blueGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in purpleLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					purpleGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in aquaLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					aquaGeo.Figures.Add(pf);
				}

				foreach (Point[] points1 in goldLines)
				{
					PathFigure pf = new PathFigure();
					pf.StartPoint = points1[0];
					pf.Segments.Add(new BezierSegment(points1[0], points1[1], points1[2], true));

					goldGeo.Figures.Add(pf);
				}

				// Each colour becomes one Path with a stroke one pixel wide. The paths are added
				// after every label, so the curves render above the labels in the grid.
				Path pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Black;
				pathCtrl.Data = blackGeo;

				grid_Controls.Children.Add(pathCtrl);

				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Green;
				pathCtrl.Data = greenGeo;

				grid_Controls.Children.Add(pathCtrl);

				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Red;
				pathCtrl.Data = redGeo;

				grid_Controls.Children.Add(pathCtrl);

				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Blue;
				pathCtrl.Data = blueGeo;

				grid_Controls.Children.Add(pathCtrl);


				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Purple;
				pathCtrl.Data = purpleGeo;

				grid_Controls.Children.Add(pathCtrl);

				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Aqua;
				pathCtrl.Data = aquaGeo;

				grid_Controls.Children.Add(pathCtrl);

				pathCtrl = new Path();
				pathCtrl.StrokeThickness = 1;
				pathCtrl.Stroke = Brushes.Gold;
				pathCtrl.Data = goldGeo;

				grid_Controls.Children.Add(pathCtrl);

			}
			catch (Exception ex)
			{
				// Also catches a failure during label layout, including the null command list left
				// by the parameterless constructor.
				Tracer.WriteLine(ex.ToString());
				Tracer.WriteLine(ex.Message);
			}
		}

		#endregion methods

		#region members

		/// <summary>
		/// The commands to chart, in display order. Index-based lookups into the layout entries
		/// expect each command's Index to equal its position here.
		/// </summary>
		private List<CheckCMD> m_cmds;

		#endregion members
	}
}
