/*
 * Renders a series of numbers as a line chart into a new bitmap, using each index as the x value
 * and each element as the y value. createGraph sets the shared range fields xmin, xmax, ymin and
 * ymax. Every drawing helper then reads those fields to build its own grid, which maps data values
 * onto pixel columns and rows inside a border of Bildrand pixels. Axes and tick marks are drawn
 * first when ZeichneKoordSystem is set, then consecutive points are joined by drawVektor. The
 * helpers rely on createGraph having set the range fields before they run.
 */
using System;
using System.Linq;

namespace AKFB_2._
{
    public class myGraph
    {
        // Int Parameter
        public double[,] Matrix;
        public int Bildbreite;
        public int Bildhoehe;
        /// <summary>
        /// Empty border in pixels on each side; the plot grids span the image size minus twice this
        /// value.
        /// </summary>
        public int Bildrand;
        public int az;
        public int el;
        public double xmin;
        /// <summary>
        /// ymin and ymax double as caller inputs: 0 means take the bound from the data, and any
        /// other value is used as the bound before the 10% margin is added.
        /// </summary>
        public double ymin;
        public double zmin;
        public double xmax;
        public double ymax;
        public double zmax;
        /// <summary>
        /// When false, createGraph skips the axes and tick marks and draws only the data line.
        /// </summary>
        public bool ZeichneKoordSystem;

        // Constructor
        public myGraph(int Bildbreite_ex, int Bildhoehe_ex)
        {
            // A 40-pixel border leaves room for the grids' extra entries, which can map slightly
            // outside the plot area (see drawVektor).
            Bildrand = 40;
            ZeichneKoordSystem = true;
            Bildbreite = Bildbreite_ex;
            Bildhoehe = Bildhoehe_ex;
        }

        // createGraph: Funktion erstellt Grafen und gibt als Rückgabe
        // ein Bitmap aus
        public System.Drawing.Bitmap createGraph (ref double[] Vektor)
        {
            // Erstelle Hintergringbitmap;
            int i, j;
            double[] vektorStart = new double[3];
            double[] vektorEnde = new double[3];
            System.Drawing.Color Farbe;

            System.Drawing.Bitmap Graph = new System.Drawing.Bitmap(Bildbreite, Bildhoehe);

            Farbe = System.Drawing.Color.FromArgb(255,255,255,255);

            // Paints the whole bitmap white one pixel at a time, so later drawing sits on a known
            // background.
            for (i = 0; i < Bildbreite; i++)
            {
                for (j = 0; j < Bildhoehe; j++)
                {
                    Graph.SetPixel(i, j, Farbe);
                }
            }

            xmin = 0;
            // Here xmax is only the loop bound for the min/max scans below; it is reset to the
            // last index further down.
            xmax = Vektor.Length;
            // The caller's ymin/ymax (0: from the data) are put back before returning, so a later
            // call scans and widens its own data.
            double ymin_ex = ymin;
            double ymax_ex = ymax;

            // Bestimme Minumum/Maximum
            if (ymin == 0)
            {
                // A start value far above normal data, so the first element replaces it.
                ymin = 2 * Math.Pow(10, 99);
                for (i = 0; i < xmax; i++)
                {
                    if (Vektor[i] < ymin)
                    {
                        ymin = Vektor[i];
                    }
                }
            }

            if (ymax == 0)
            {
                ymax = -2 * Math.Pow(10, 99);
                for (i = 0; i < xmax; i++)
                {
                    if (Vektor[i] > ymax)
                    {
                        ymax = Vektor[i];
                    }
                }
            }

            // Füge randketten ein
            ymax = ymax + (Math.Abs(ymax - ymin) * 0.1);
            // This uses the already widened ymax, so the lower margin is slightly larger. Example:
            // data from -2 to 8 gives ymax = 8 + 10·0.1 = 9, then ymin = -2 - 11·0.1 = -3.1.
            ymin = ymin - (Math.Abs(ymax  - ymin) * 0.1);

            // The last index becomes the right edge, so the final sample lands at the right border
            // and not one step short.
            xmax = Vektor.Length - 1;

            if (ZeichneKoordSystem)
            {
                // Axes and ticks are drawn before the data, so the data line overwrites them where
                // they cross.
                Graph = createKoordSystem(ref Graph);
                Graph = beschrifteAchsen(ref Graph);
            }

            Farbe = System.Drawing.Color.FromArgb(255, 20, 20, 20);
            
            // A vector of n elements gives n-1 segments, and a single element draws no line.
            for (i = 0; i < Vektor.Length - 1; i++)
            {
                vektorStart[0] = i;
                vektorStart[1] = Vektor[i];
                vektorEnde[0] = i + 1;
                vektorEnde[1] = Vektor[i + 1];
                
                Graph = drawVektor(ref Graph, vektorStart, vektorEnde, Farbe);
            }
            // Restoring the inputs lets a later call with new data again take 0 as "scan the
            // data".
            ymin = ymin_ex;
            ymax = ymax_ex;

                return Graph;
        }

        /// <summary>
        /// Draws the x axis at y = 0 and the y axis at x = 0. If 0 lies outside a range,
        /// getVektorkoord clamps it; for example, ymin = 1 gives index 0, so the x axis lies on the
        /// bottom row of the plot area.
        /// </summary>
        private System.Drawing.Bitmap createKoordSystem(ref System.Drawing.Bitmap Graph)
        {
            double[] vektorStart = new double[3];
            double[] vektorEnde = new double[3];

            vektorStart[0] = xmin;
            vektorStart[1] = 0;
            vektorStart[2] = 0;

            vektorEnde[0] = xmax;
            vektorEnde[1] = 0;
            vektorEnde[2] = 0;

            System.Drawing.Color Farbe = System.Drawing.Color.FromArgb(255, 0, 0, 0);
            Graph = drawVektor(ref Graph, vektorStart, vektorEnde, Farbe);

            vektorStart[0] = 0;
            vektorStart[1] = ymin;

            vektorEnde[0] = 0;
            vektorEnde[1] = ymax;

            Graph = drawVektor(ref Graph, vektorStart, vektorEnde, Farbe);
            
            return Graph;
        }


        /// <summary>
        /// Draws a straight segment between two data points by stepping through grid cells along
        /// one axis and interpolating the other coordinate. Both point arrays are changed in place
        /// when they are swapped.
        /// </summary>
        private System.Drawing.Bitmap drawVektor(ref System.Drawing.Bitmap Graph, double[] Startpunkt, double[] Endpunkt, System.Drawing.Color Farbe)
        {
            int i;
            int j;
            // These grids have two more entries than the plot area. As a result, index values up
            // to Length stay within the 40-pixel border.
            double[] xvektr = new double[Bildbreite - (2 * Bildrand) + 2];
            double[] yvektr = new double[Bildhoehe - (2 * Bildrand) + 2];
            double[] DifferenzVVektor = new double[3];
            int px;
            int px0;
            double py;
            int zz;
            int x0;
            int x1;
            int z0;
            int z1;
            bool halt =true;

            for (i = 0; i < xvektr.Length; i++)
            {
                // Grid values start at xmin and rise evenly to just below xmax. Example: width 400
                // gives 322 entries, so with xmax 99 the step is 99/322 ≈ 0.307.
                xvektr[i] = xmin + ((xmax - xmin) * i / xvektr.Length);
            }

            for (j = 0; j < yvektr.Length; j++)
            {
                yvektr[j] = ymin + ((ymax - ymin) * j / yvektr.Length);
            }

            // After this swap Startpunkt has the smaller y value, which keeps z0 ≤ z1 in the y
            // branch so its loop runs upward.
            if (Endpunkt[1] < Startpunkt[1])
            {
                for (i = 0; i < 3; i++)
                {
                    DifferenzVVektor[i] = Startpunkt[i];
                    Startpunkt[i] = Endpunkt[i];
                    Endpunkt[i] = DifferenzVVektor[i];
                }
            }

            for (i = 0; i < 3; i++)
            {
                DifferenzVVektor[i] = Endpunkt[i] - Startpunkt[i];
            }

            // Picks the axis with more grid steps, so the line is stepped one pixel at a time
            // along its longer direction and stays unbroken. Vertical segments go to the else
            // branch. A constant series has a zero y grid step, which makes the right side NaN;
            // the comparison then fails, which keeps its flat segments in the x branch.
            if (!(Math.Abs(DifferenzVVektor[0] / (xvektr[1] - xvektr[0])) < Math.Abs(DifferenzVVektor[1] / (yvektr[1] - yvektr[0]))))
            {
                x0 = getVektorkoord(ref xvektr, ref Startpunkt[0]);
                x1 = getVektorkoord(ref xvektr, ref Endpunkt[0]);

                // Ordering the columns lets the loop run left to right whichever way the segment
                // goes.
                if (x0 > x1)
                {
                    i = x0;
                    x0 = x1;
                    x1 = i;
                }

                // This while runs exactly once, because halt is cleared after the for loop.
                while (halt)
                {
                    for (i = x0; i <= x1 - 1; i++)
                    {
                        // Linear interpolation gives the y value at grid column i.
                        // DifferenzVVektor[0] is nonzero here, because a zero x difference is sent
                        // to the other branch.
                        py = Startpunkt[1] + (xvektr[i] - Startpunkt[0]) * DifferenzVVektor[1] / DifferenzVVektor[0];
                        // The grid rises strictly, so this yields i + 1, and the pixel column is
                        // one to the right of the grid index.
                        px = getVektorkoord(ref xvektr, ref xvektr[i]);
                        zz = getVektorkoord(ref yvektr, ref py);

                        // Bitmap rows grow downward, so the grid row is subtracted from the bottom
                        // of the plot area to put larger y values higher up.
                        Graph.SetPixel((Bildrand + px), (Bildhoehe - Bildrand - zz), Farbe);
                    }
                    
                    halt = false;
                }
            }
            else
            {
                z0 = getVektorkoord(ref yvektr, ref Startpunkt[1]);
                z1 = getVektorkoord(ref yvektr, ref Endpunkt[1]);

                while(halt)
                {
                    for (i = z0; i <= z1 - 1; i++)
                    {
                        // Here py holds an x value: the x coordinate of the segment at grid row i,
                        // found by inverse interpolation.
                        py = Startpunkt[0] + (yvektr[i] - Startpunkt[1]) * DifferenzVVektor[0] / DifferenzVVektor[1];
                        zz = getVektorkoord(ref yvektr, ref yvektr[i]);
                        px0 = getVektorkoord(ref xvektr, ref py);

                        Graph.SetPixel((Bildrand + px0), Bildhoehe - Bildrand - zz, Farbe);
                    }

                    halt = false;
                }
            }

            return Graph;
        }

        /// <summary>
        /// Draws tick marks along both axes. The spacing is a power of ten chosen from the largest
        /// absolute value of each range.
        /// </summary>
        private System.Drawing.Bitmap beschrifteAchsen(ref System.Drawing.Bitmap Graph)
        {
            int i;
            double abs1;
            double abs2;
            double dpot;
            double bpot;
            double[] Startpunkt = new double[3];
            
            abs1 = Math.Max(Math.Abs(xmin), Math.Abs(xmax));
            abs2 = Math.Max(Math.Abs(ymin), Math.Abs(ymax));

            // If the fractional part of the logarithm is below 0.6 (mantissa under about 4), the
            // spacing is one power lower. Example: xmax 99 gives log10 ≈ 1.996, so dpot = 1 and
            // ticks fall every 10; xmax 19 gives 1.279, so dpot = 0 and ticks fall every 1.
            if (Math.Log10(abs1) - Math.Floor(Math.Log10(abs1)) < 0.6)
            {
                dpot = Math.Floor(Math.Log10(abs1)) - 1;
            }
            else
            {
                dpot = Math.Floor(Math.Log10(abs1));
            }

            if (Math.Log10(abs2) - Math.Floor(Math.Log10(abs2)) < 0.6)
            {
                bpot = Math.Floor(Math.Log10(abs2)) - 1;
            }
            else
            {
                bpot = Math.Floor(Math.Log10(abs2));
            }

            bool halt = true;
            System.Drawing.Color Farbe = System.Drawing.Color.FromArgb(255, 0, 0, 0);

            while (halt)
            {
                // Each direction draws at most 100 ticks. The loop stops at the first tick past
                // the range end.
                for (i = 0; i < 100; i++)
                {
                    Startpunkt[0] = Math.Pow(10, dpot) * i;
                    Startpunkt[1] = 0;
                    if (Startpunkt[0] > xmax)
                    {
                        break;
                    }
                    Graph = drawSenkrechteMarke(ref Graph, Startpunkt, Farbe);
                }

                halt = false;
            }

            
            halt = true;
            while (halt)
            {
                for (i = 0; i < 100; i++)
                {
                    Startpunkt[0] = -Math.Pow(10, dpot) * i;
                    Startpunkt[1] = 0;
                    // The stop test compares against -xmin. With xmin 0 the tick at zero is drawn
                    // and the loop stops at i = 1.
                    if (Startpunkt[0] < -xmin)
                    {
                        break;
                    }
                    Graph = drawSenkrechteMarke(ref Graph, Startpunkt, Farbe);
                }

                halt = false;
            }

            halt = true;
            while (halt)
            {
                for (i = 0; i < 100; i++)
                {
                    Startpunkt[1] = Math.Pow(10, bpot) * i;
                    Startpunkt[0] = 0;
                    if (Startpunkt[1] > ymax)
                    {
                        break;
                    }
                    Graph = drawWaagerechteMarke(ref Graph, Startpunkt, Farbe);
                }

                halt = false;
            }

            halt = true;
            while (halt)
            {
                for (i = 0; i < 100; i++)
                {
                    Startpunkt[1] = -Math.Pow(10, bpot) * i;
                    Startpunkt[0] = 0;
                    // Negative y ticks go down until they pass ymin, so they appear only when the
                    // padded range reaches below zero.
                    if (Startpunkt[1] < ymin)
                    {
                        break;
                    }
                    Graph = drawWaagerechteMarke(ref Graph, Startpunkt, Farbe);
                }

                halt = false;
            }

            return Graph;
        }

        /// <summary>
        /// Sets a single pixel for one data point. This grid has no extra two entries, so its steps
        /// are slightly wider than in drawVektor.
        /// </summary>
        private System.Drawing.Bitmap drawPunkt(ref System.Drawing.Bitmap Graph, double[] Startpunkt, System.Drawing.Color Farbe)
        {
            int i;
            int j;
            double[] xvektr = new double[Bildbreite - (2 * Bildrand)];
            double[] yvektr = new double[Bildhoehe - (2 * Bildrand)];

            for (i = 0; i < xvektr.Length; i++)
            {
                xvektr[i] = xmin + ((xmax - xmin) * i / xvektr.Length);
            }

            for (j = 0; j < yvektr.Length; j++)
            {
                yvektr[j] = ymin + ((ymax - ymin) * j / yvektr.Length);
            }

            int xx = getVektorkoord(ref xvektr, ref Startpunkt[0]);
            int yy = getVektorkoord(ref yvektr, ref Startpunkt[1]);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy), Farbe);
            
            return Graph;
        }

        /// <summary>
        /// Draws a four-pixel vertical tick that starts at the point and goes upward, since each
        /// step lowers the row index.
        /// </summary>
        private System.Drawing.Bitmap drawSenkrechteMarke(ref System.Drawing.Bitmap Graph, double[] Startpunkt, System.Drawing.Color Farbe)
        {
            int i;
            int j;
            double[] xvektr = new double[Bildbreite - (2 * Bildrand)];
            double[] yvektr = new double[Bildhoehe - (2 * Bildrand)];

            for (i = 0; i < xvektr.Length; i++)
            {
                xvektr[i] = xmin + ((xmax - xmin) * i / xvektr.Length);
            }

            for (j = 0; j < yvektr.Length; j++)
            {
                yvektr[j] = ymin + ((ymax - ymin) * j / yvektr.Length);
            }

            int xx = getVektorkoord(ref xvektr, ref Startpunkt[0]);
            int yy = getVektorkoord(ref yvektr, ref Startpunkt[1]);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy), Farbe);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy - 1), Farbe);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy - 2), Farbe);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy - 3), Farbe);

            return Graph;
        }

        /// <summary>
        /// Draws a four-pixel horizontal tick one row above the point, extending right from the
        /// point's column.
        /// </summary>
        private System.Drawing.Bitmap drawWaagerechteMarke(ref System.Drawing.Bitmap Graph, double[] Startpunkt, System.Drawing.Color Farbe)
        {
            int i;
            int j;
            double[] xvektr = new double[Bildbreite - (2 * Bildrand)];
            double[] yvektr = new double[Bildhoehe - (2 * Bildrand)];

            for (i = 0; i < xvektr.Length; i++)
            {
                xvektr[i] = xmin + ((xmax - xmin) * i / xvektr.Length);
            }

            for (j = 0; j < yvektr.Length; j++)
            {
                yvektr[j] = ymin + ((ymax - ymin) * j / yvektr.Length);
            }

            int xx = getVektorkoord(ref xvektr, ref Startpunkt[0]);
            int yy = getVektorkoord(ref yvektr, ref Startpunkt[1]);
            Graph.SetPixel((Bildrand + xx), (Bildhoehe - Bildrand - yy - 1), Farbe);
            Graph.SetPixel((Bildrand + xx + 1), (Bildhoehe - Bildrand - yy - 1), Farbe);
            Graph.SetPixel((Bildrand + xx + 2), (Bildhoehe - Bildrand - yy - 1), Farbe);
            Graph.SetPixel((Bildrand + xx + 3), (Bildhoehe - Bildrand - yy - 1), Farbe);

            return Graph;
        }

        /// <summary>
        /// Returns the index of the first grid value greater than Koord, or Vektor.Length if none
        /// is. Example: grid 0, 0.5, 1.0, 1.5 with Koord 1.2 returns 3. A value below the whole
        /// grid returns 0.
        /// </summary>
        private int getVektorkoord(ref double[] Vektor, ref double Koord)
        {
            int i;

            for (i = 0; i < Vektor.Length; i++)
            {
                if (Vektor[i] > Koord)
                {
                    break;
                }
            }

            return i;
        }

    }
}
