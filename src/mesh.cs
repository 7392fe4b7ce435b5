/*
 * Renders a two-dimensional array of heights as a wireframe picture in a Bitmap, seen from the
 * azimuth az and the elevation el, with optional coloured, semi-transparent faces. createmesh is
 * the path every drawing takes. It transposes or mirrors the matrix as flagged, settles the height
 * range, projects the eight corners of the bounding box with transformKoord, and derives the
 * picture bounds and the lookup tables xVektor and yVektor. It then draws floor edges, dotted
 * helper and height lines, faces and finally the grid. The line, dot and triangle helpers turn
 * projected values into pixels through getVektorkoord and those tables, so bounds and tables must
 * be set before any of them runs; during a call ZMIN and ZMAX hold the range in use, which
 * gebeFarbe reads directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AKFB_2._;

namespace AKFB_2
{
    public partial class mesh
    {
        public int Bildbreite; //Breite und Höhe von der Bitmap(Grafik)
        public int Bildhoehe;
        /// <summary>
        /// Every pixel write adds this offset to x and subtracts it from the height on y. The
        /// lookup tables hold Bildbreite - 2*Bildrand + 2 entries, so the largest index lands on
        /// column Bildbreite - Bildrand + 2 and on row Bildrand - 2. With 10 that is Bildbreite - 8
        /// and row 8; any value below 3 would put the largest index past the right edge of the
        /// bitmap.
        /// </summary>
        public int Bildrand = 10;//px
        //Grenzen der X&Y-Achse
        private double xmin;
        /// <summary>
        /// These four bounds hold the extent of the projected bounding box in projected units, and
        /// 0 stands for not yet computed. createmesh fills each bound that is 0 from the box
        /// corners and zeroes all four before it returns, so every call measures its own matrix.
        /// </summary>
        private double ymin;
        private double xmax;
        private double ymax;
        //Achswinkel
        public int el = 90;//Winkel bei der Elevation
        /// <summary>
        /// Both angles are in degrees and are read only by transformKoord. With the defaults, el 90
        /// and az 0, the matrix x index runs to the right and the height runs upward in the
        /// picture.
        /// </summary>
        public int az = 0;//Winkel bei dem Azimut
        //Steuervariablen
        public bool tauscheXY_von_Matrix;
        public bool spiegleX_von_Matrix;
        public bool spiegleY_von_Matrix;
        /// <summary>
        /// When true, each grid cell is filled with two triangles in a height colour before the
        /// black grid is drawn over them.
        /// </summary>
        public bool zeichneFlächen;
        /// <summary>
        /// Weight of the face colour when it is blended onto the pixel below it; 0.7 keeps 30
        /// percent of the old pixel. Values from 0 to 1 keep every blended channel within a byte.
        /// </summary>
        public double pTransparenz;
        //vars
        public double ZMIN;//kleinster Wert
        public double ZMAX;//größter Wert
        //Vektoren
        private double[] xVektor;
        /// <summary>
        /// Each table maps a pixel column or row index to a projected x or screen-y value.
        /// getVektorkoord searches a table to turn a projected value back into a pixel index.
        /// </summary>
        private double[] yVektor;

        //Konstruktor
        public mesh(int Bildbreite_ex, int Bildhoehe_ex)
        {
            Bildbreite = Bildbreite_ex;
            Bildhoehe = Bildhoehe_ex;
            myGraph g1 = new myGraph(Bildbreite, Bildhoehe);
            g1.ZeichneKoordSystem = false;
            tauscheXY_von_Matrix = false; // default-Wert
            spiegleX_von_Matrix = false;
            spiegleY_von_Matrix = false;
            zeichneFlächen = false; // default-Wert
            // Starting at the not-set markers means each matrix supplies its own range unless a
            // caller stores a fixed one.
            ZMAX = 9e99;
            ZMIN = -9e99;
            pTransparenz = 0.7; // default-Wert
            //Hilfsvektoren
            xVektor = new double[Bildbreite - 2 * Bildrand + 2];
            yVektor = new double[Bildhoehe - 2 * Bildrand + 2];
        }
        /// <summary>
        /// Returns a new bitmap and leaves the caller's array unchanged, because the flagged
        /// transforms each return a fresh array. The layers are drawn in this order: white
        /// background, floor and vertical edges, dotted helper lines, height and floor lines,
        /// faces, then the grid. Later layers lie on top of earlier ones, and the faces blend with
        /// whatever they cover.
        /// </summary>
        public Bitmap createmesh(double[,] Matrix)
        {
            int x, y;//laufende Variable
            int[] matrixsize;//Größe der Matrix
            double[] v1_1 = new double[3];
            double[] v1_2 = new double[3];
            //tausche X und Y
            if (tauscheXY_von_Matrix == true) 
            {
                Matrix = tauschXYMatrix(ref Matrix);
            }
            //spiegle X
            if (spiegleX_von_Matrix == true) 
            {
                Matrix = spiegleXMatrix(ref Matrix);
            }
            //spiegle Y
            if (spiegleY_von_Matrix == true) 
            {
                Matrix = spiegleYMatrix(ref Matrix);
            }
            // These are highest indices, not counts. An 11 by 21 array gives {10, 20}, so the grid
            // spans 0..10 by 0..20 with 10 by 20 cells.
            matrixsize = getmatrixsize(ref Matrix);
            //color
            Color FarbeWeiss;
            Bitmap Graph = new Bitmap(Bildbreite, Bildhoehe);
      
            // Weißes Bild
            FarbeWeiss = Color.FromArgb(255, 255, 255, 255);
            // The faces read these pixels back when blending, so the background has to be in place
            // before any triangle is drawn.
            for (x = 0; x < Bildbreite; x++)
            {
                for (y = 0; y < Bildhoehe; y++)
                {
                    Graph.SetPixel(x, y, FarbeWeiss);
                }
            }

            // Schwarz, a=255 - also undurchsichtig
            Color Farbe = Color.FromArgb(255, 0, 0, 0);
          
            double ZMIN_Matrix = 0;
            double ZMAX_Matrix = 0;
            // 9e99 and -9e99 act as markers for "not set". The caller's values are put back
            // before returning, so a later call takes its own matrix's range.
            double ZMAX_ex = ZMAX;
            double ZMIN_ex = ZMIN;
            // The exact comparison matches because the field holds the same constant that the
            // constructor stored.
            if (ZMAX == 9E+99) 
            {
                ZMAX_Matrix = getMaximaMatrix(ref Matrix);//größtes Element der Matrix im *Struct* ZMAX abspeichern
                ZMAX = ZMAX_Matrix;
            }
            else 
            {
                ZMAX_Matrix = ZMAX;
            }
            if (ZMIN == -9E+99) 
            {
                ZMIN_Matrix = getMinimaMatrix(ref Matrix);//kleinstes Element der Matrix im *Struct* ZMIN abspeichern
                ZMIN = ZMIN_Matrix;
            }
            else 
            {
                ZMIN_Matrix = ZMIN;
            }
            double[] v2_1 = new double[3];
            double[] v2_2 = new double[3];
            double[] v3_1 = new double[3];
            double[] v3_2 = new double[3];
            double[] v4_1 = new double[3];
            double[] v4_2 = new double[3];
            double[] v5_1 = new double[3];
            double[] v5_2 = new double[3];

            // The eight corners of the box [0, nx] x [0, ny] x [ZMIN, ZMAX] after projection. v1
            // lies at y = 0 and v2 at y = ny, both on the floor at ZMIN; v3 and v4 are the
            // matching top corners at ZMAX; the suffix _1 means x = 0 and _2 means x = nx.
            v1_1[0] = 0; v1_1[1] = 0; v1_1[2] = ZMIN_Matrix;
            v1_1 = transformKoord(v1_1);
            v1_2[0] = matrixsize[0]; v1_2[1] = 0; v1_2[2] = ZMIN_Matrix;
            v1_2 = transformKoord(v1_2);
            v2_1[0] = 0; v2_1[1] = matrixsize[1]; v2_1[2] = ZMIN_Matrix;
            v2_1 = transformKoord(v2_1);
            v2_2[0] = matrixsize[0]; v2_2[1] = matrixsize[1]; v2_2[2] = ZMIN_Matrix;
            v2_2 = transformKoord(v2_2);
            v3_1[0] = 0; v3_1[1] = 0; v3_1[2] = ZMAX_Matrix;
            v3_1 = transformKoord(v3_1);
            v3_2[0] = matrixsize[0]; v3_2[1] = 0; v3_2[2] = ZMAX_Matrix;
            v3_2 = transformKoord(v3_2);
            v4_1[0] = 0; v4_1[1] = matrixsize[1]; v4_1[2] = ZMAX_Matrix;
            v4_1 = transformKoord(v4_1);
            v4_2[0] = matrixsize[0]; v4_2[1] = matrixsize[1]; v4_2[2] = ZMAX_Matrix;
            v4_2 = transformKoord(v4_2);
            //Bildgröße bestimmen
            if (xmin == 0) 
            {
                // transformKoord is linear, so a point of the box projects inside the hull of the
                // projected corners. Matrix values outside a fixed ZMIN..ZMAX can fall outside
                // these bounds, and getVektorkoord then clamps them to index 0 or to the table
                // length.
                xmin = Math.Min(Math.Min(Math.Min(v1_1[0], v1_2[0]), Math.Min(v2_1[0], v2_2[0])), Math.Min(Math.Min(v3_1[0], v4_1[0]), Math.Min(v4_2[0], v3_2[0])));
            }
            if (xmax == 0) 
            {
                xmax = Math.Max(Math.Max(Math.Max(v1_1[0], v1_2[0]), Math.Max(v2_1[0], v2_2[0])), Math.Max(Math.Max(v3_1[0], v4_1[0]), Math.Max(v4_2[0], v3_2[0])));
            }
            if (ymin == 0) 
            {
                ymin = Math.Min(Math.Min(Math.Min(v1_1[1], v1_2[1]), Math.Min(v2_1[1], v2_2[1])), Math.Min(Math.Min(v3_1[1], v4_1[1]), Math.Min(v4_2[1], v3_2[1])));
            }
            if (ymax == 0) 
            {
                ymax = Math.Max(Math.Max(Math.Max(v1_1[1], v1_2[1]), Math.Max(v2_1[1], v2_2[1])), Math.Max(Math.Max(v3_1[1], v4_1[1]), Math.Max(v4_2[1], v3_2[1])));
            }
            // The tables depend on the four bounds just set, and every drawing call below converts
            // through them. They must therefore be built exactly here, after the bounds and before
            // the first line.
            erzeugeZeichenvektoren();
            //Gitter zeichnen
            //xy-Ebene
            if (v2_1[1] < v1_1[1])
            {
                drawVektor(ref Graph, v2_1, v2_2, Farbe);
            }
            else 
            {
                drawVektor(ref Graph, v1_1, v1_2, Farbe);
            }

            // In the same way, of the two floor edges along y (x = 0 and x = nx), the one through
            // the lower of the corners (0, 0) and (nx, 0) is drawn.
            if (v1_1[1] < v1_2[1]) 
            {
                drawVektor(ref Graph, v1_1, v2_1, Farbe);
            }
            else 
            {
                drawVektor(ref Graph, v1_2, v2_2, Farbe);
            }
            //senkrechte Achsen
            if (v1_1[0] < v1_2[0] && v1_1[0] < v2_1[0] && v1_1[0] < v2_2[0]) 
            {
                drawVektor(ref Graph, v1_1, v3_1, Farbe);//Ursprung
            }
            if (v1_2[0] < v1_1[0] && v1_2[0] < v2_1[0] && v1_2[0] < v2_2[0]) 
            {
                drawVektor(ref Graph, v1_2, v3_2, Farbe);
            }
            if (v2_1[0] < v1_2[0] && v2_1[0] <= v1_1[0] && v2_1[0] < v2_2[0]) 
            {
                drawVektor(ref Graph, v2_1, v4_1, Farbe);
            }
            if (v2_2[0] < v1_2[0] && v2_2[0] < v2_1[0] && v2_2[0] < v1_1[0]) 
            {
                drawVektor(ref Graph, v2_2, v4_2, Farbe);//Ende x
            }

            //Einteilung der Z-Achse
            double ZMax_ZMin_Dif = (ZMAX - ZMIN);
            double Zhoch;
            int Z_Div_2;
            if (Math.Log10(ZMax_ZMin_Dif)-Math.Floor(Math.Log10(ZMax_ZMin_Dif)) < 0.4) 
            {
                Z_Div_2 = 2;
                Zhoch = Math.Floor(Math.Log10(ZMax_ZMin_Dif)) - 1;
            }
            else 
            {
                Z_Div_2 = 1;
                Zhoch = Math.Floor(Math.Log10(ZMax_ZMin_Dif));
            }
            double Zmax2 = 0;
            // Zmax2 becomes the largest multiple k of the step for which k*step does not go above
            // ZMAX, with a limit of 99. With a step of 10 and ZMAX of 57, Zmax2 is 5. Below a ZMAX
            // of 0 it is -1, and no height lines are drawn.
            while (Zmax2 < 100) 
            {
	            if (Math.Pow(10,Zhoch)*Zmax2 > ZMAX) 
                {
                    break;
	            }
                Zmax2 = Zmax2 + 1;
            }
            Zmax2 = Zmax2 - 1;
            // The height lines start at the first multiple of the step that is not below ZMIN,
            // and not below 0.
            double Zmin2 = Math.Max(0, Math.Ceiling(ZMIN / Math.Pow(10, Zhoch)));

            double[] vAnfang = new double[3];
            double[] vEnde = new double[3];
            //senkrechte Hilfslinien
            if (v1_1[1] > v1_2[1] && v1_1[1] > v2_1[1] && v1_1[1] > v2_2[1]) 
            {
	            for (x = 0; x <= matrixsize[0]; x++) //von min x bis max x
                {
                    vAnfang[0] = x; vEnde[0] = x;
                    vAnfang[1] = 0; vEnde[1] = 0;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    // drawVektorPunktLochLochLoch may swap the two arrays it gets, in place. Both
                    // are replaced by fresh arrays from transformKoord on every pass, so the swap
                    // does not carry into the next line.
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	            }
                for (y = 0; y <= matrixsize[1]; y++) //von min Y bis Max Y
                {
                    vAnfang[0] = 0; vEnde[0] = 0;
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	            }
            }
            // Back corner (nx, 0): helper lines on the walls y = 0 and x = nx.
            if (v1_2[1] > v1_1[1] && v1_2[1] > v2_1[1] && v1_2[1] > v2_2[1]) 
            {
	            for (x = 0; x <= matrixsize[0]; x++) //von min x bis max x
                {
                    vAnfang[0] = x; vEnde[0] = x;
                    vAnfang[1] = 0; vEnde[1] = 0;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
                for (y = 0; y <= matrixsize[1]; y++) //von min Y bis Max Y
                {
                    vAnfang[0] = matrixsize[0]; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            // Back corner (0, ny): helper lines on the walls y = ny and x = 0.
            if (v2_1[1] > v1_2[1] && v2_1[1] > v1_1[1] && v2_1[1] > v2_2[1]) 
            {
	            for (x = 0; x <= matrixsize[0]; x++) //von min x bis max x
                {
                    vAnfang[0] = x; vEnde[0] = x;
                    vAnfang[1] = matrixsize[1]; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	            }
                for (y = 0; y <= matrixsize[1]; y++) //von min Y bis Max Y
                {
                    vAnfang[0] = 0; vEnde[0] = 0;
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            // Back corner (nx, ny): helper lines on the walls y = ny and x = nx.
            if (v2_2[1] > v1_2[1] && v2_2[1] > v2_1[1] && v2_2[1] > v1_1[1]) 
            {
	            for (x = 0; x <= matrixsize[0]; x++) //von min x bis max x
                {
                    vAnfang[0] = x; vEnde[0] = x;
                    vAnfang[1] = matrixsize[1]; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	            }
                for (y = 0; y <= matrixsize[1]; y++) //von min Y bis Max Y
                {
                    vAnfang[0] = matrixsize[0]; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMAX_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	            }
            }
            //Höhenlinien yz-Ebene und Bodenlinien in y-Richtung
            if (v1_1[1] > v1_2[1] && v1_1[1] > v2_1[1] && v1_1[1] > v2_2[1]) 
            {
                // x counts multiples of the step. A level is drawn if it is at least Zmin2 and is
                // either a multiple of Z_Div_2 or the top level Zmax2. With ZMIN 0 and ZMAX 17,
                // lines appear at 0, 2, ..., 16 and 17, each running across the wall x = 0 from y
                // = 0 to ny.
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = 0;
                        vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
		            }
                }
                // Dotted floor lines at ZMIN, one for each x index across the full y range. This
                // loop is the same in all four blocks, so it runs once when a single back corner
                // exists.
                for (y = 0; y <= matrixsize[0]; y++) 
                {
                    vAnfang[0] = y; vEnde[0] = y;
                    vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            // Back corner (nx, 0): height lines on the wall x = nx.
            if (v1_2[1] > v1_1[1] && v1_2[1] > v2_1[1] && v1_2[1] > v2_2[1]) 
            {
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = matrixsize[0]; vEnde[0] = matrixsize[0];
                        vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[0]; y++) 
                {
                    vAnfang[0] = y; vEnde[0] = y;
                    vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            // Back corner (0, ny): height lines on the wall x = 0.
            if (v2_1[1] > v1_2[1] && v2_1[1] > v1_1[1] && v2_1[1] > v2_2[1]) 
            {
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = 0;
                        vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[0]; y++) 
                {
                    vAnfang[0] = y; vEnde[0] = y;
                    vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            // Back corner (nx, ny): height lines on the wall x = nx.
            if (v2_2[1] > v1_2[1] && v2_2[1] > v2_1[1] && v2_2[1] > v1_1[1]) 
            {
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = matrixsize[0]; vEnde[0] = matrixsize[0];
                        vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[0]; y++) 
                {
                    vAnfang[0] = y; vEnde[0] = y;
                    vAnfang[1] = 0; vEnde[1] = matrixsize[1];
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            //Höhenlinien xz-Ebene und Bodenlinien in x-Richtung
            if (v1_1[1] > v1_2[1] && v1_1[1] > v2_1[1] && v1_1[1] > v2_2[1]) 
            {
                // For a back corner at y = 0, the height lines run along x on the wall y = 0. The
                // second loop adds floor lines at ZMIN, one for each y index across the full x
                // range, which completes the floor grid.
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                        vAnfang[1] = 0; vEnde[1] = 0;
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            if (v1_2[1] > v1_1[1] && v1_2[1] > v2_1[1] && v1_2[1] > v2_2[1]) 
            {
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                        vAnfang[1] = 0; vEnde[1] = 0;
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            if (v2_1[1] > v1_2[1] && v2_1[1] > v1_1[1] && v2_1[1] > v2_2[1]) 
            {
                // For a back corner at y = ny, the height lines run along x on the wall y = ny.
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                        vAnfang[1] = matrixsize[1]; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                    }
                }
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }
            if (v2_2[1] > v1_2[1] && v2_2[1] > v2_1[1] && v2_2[1] > v1_1[1]) 
            {
                for (x = 0; x <= Zmax2; x++) 
                {
                    if (x >= Zmin2 && ((x % Z_Div_2) == 0 || x == Zmax2)) 
                    {
                        vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                        vAnfang[1] = matrixsize[1]; vEnde[1] = matrixsize[1];
                        vAnfang[2] = Math.Pow(10,Zhoch)*x; vEnde[2] = Math.Pow(10,Zhoch)*x;
                        vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                        drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
	                }
                }
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    vAnfang[0] = 0; vEnde[0] = matrixsize[0];
                    vAnfang[1] = y; vEnde[1] = y;
                    vAnfang[2] = ZMIN_Matrix; vEnde[2] = ZMIN_Matrix;
                    vAnfang = transformKoord(vAnfang); vEnde = transformKoord(vEnde);
                    drawVektorPunktLochLochLoch(ref Graph, vAnfang, vEnde, Farbe);
                }
            }

            // Flächen zeichnen
            double[] v6 = new double[3];
            double[] v7 = new double[3];
            double[] v8 = new double[3];
            if (zeichneFlächen == true) 
            {
                // Cells are visited from the highest x index down to 1; each cell spans x-1..x and
                // y..y+1. Every triangle blends over what is already drawn, so where cells overlap
                // in the picture, the ones drawn later show more strongly.
                for (x = matrixsize[0]; x > 0; x--) 
                {
                    for (y = 0; y < matrixsize[1]; y++) 
                    {
                        v6[0] = x - 1;
                        v6[1] = y;
                        // The matrix index runs up to matrixsize inclusive, because
                        // getmatrixsize returns the highest index, not the count.
                        v6[2] = Matrix[x - 1, y];

                        v7[0] = x;
                        v7[1] = y;
                        v7[2] = Matrix[x, y];

                        v8[0] = x - 1;
                        v8[1] = y + 1;
                        v8[2] = Matrix[x - 1, y + 1];

                        // One colour serves both triangles of a cell: the colour of the mean of
                        // its four corner heights. Heights 1, 2, 3 and 6 give the colour for 3.
                        Farbe = gebeFarbe((v6[2] + v7[2] + v8[2] + Matrix[x, y + 1]) / 4);

                        v6 = transformKoord(v6);
                        v7 = transformKoord(v7);
                        v8 = transformKoord(v8);

                        // The first triangle is (x, y), (x-1, y), (x-1, y+1). The second, drawn
                        // next, is (x, y+1), (x, y), (x-1, y+1), so the two share the diagonal
                        // from (x, y) to (x-1, y+1).
                        Graph = zeichneDreieck(ref Graph, v7, v6, v8, Farbe, pTransparenz);

                        v6[0] = x;
                        v6[1] = y + 1;
                        v6[2] = Matrix[x, y + 1];

                        v7[0] = x;
                        v7[1] = y;
                        v7[2] = Matrix[x, y];

                        v8[0] = x - 1;
                        v8[1] = y + 1;
                        v8[2] = Matrix[x - 1, y + 1];

                        v6 = transformKoord(v6);
                        v7 = transformKoord(v7);
                        v8 = transformKoord(v8);

                        Graph = zeichneDreieck(ref Graph, v6, v7, v8, Farbe, pTransparenz);
                    }
                }
            }
            //Gitterlinien/bzw. die mesh
            Farbe = Color.FromArgb(255, 0, 0, 0);
            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    if (y != matrixsize[1]) 
                    {
                        v5_1[0] = x; v5_1[1] = y; v5_1[2] = Matrix[x, y];
                        v5_2[0] = x; v5_2[1] = y + 1; v5_2[2] = Matrix[x, y + 1];
                        v5_1 = transformKoord(v5_1);
                        v5_2 = transformKoord(v5_2);
                        drawVektor(ref Graph, v5_1, v5_2, Farbe);
                    }
                    if (x != matrixsize[0]) 
                    {
                        v5_1[0] = x; v5_1[1] = y; v5_1[2] = Matrix[x, y];
                        v5_2[0] = x + 1; v5_2[1] = y; v5_2[2] = Matrix[x + 1, y];
                        v5_1 = transformKoord(v5_1);
                        v5_2 = transformKoord(v5_2);
                        drawVektor(ref Graph, v5_1, v5_2, Farbe);
                    }
                }
            }
            // Range and picture bounds as before the call, so the next call sets them afresh
            ZMAX = ZMAX_ex;
            ZMIN = ZMIN_ex;
            xmin = 0; xmax = 0; ymin = 0; ymax = 0;
            return Graph;
        }
        private Bitmap zeichneKontur(ref Bitmap Graph, double[,] Matrix, double[] Klinen)
        {

            return Graph;
        }
        /// <summary>
        /// Entry a is min + (max - min) * a / Length. With xmin 0, xmax 10 and 5 entries, the table
        /// is 0, 2, 4, 6, 8. The maximum itself is never an entry, so the far side of the box maps
        /// to the index Length.
        /// </summary>
        private void erzeugeZeichenvektoren()
        {
            for (int a = 0; a < xVektor.Length; a++) 
            {
                xVektor[a] = xmin + ((xmax-xmin) * a / (xVektor.Length));
            }
            for (int a = 0; a < yVektor.Length; a++) 
            {
                yVektor[a] = ymin + ((ymax - ymin) * a / (yVektor.Length));
            }
        }
        /// <summary>
        /// Fills the projected triangle P1 P2 P3 with Farbe blended onto the bitmap and returns the
        /// same bitmap. A pixel counts as inside when it lies within the angle at P1 between the
        /// edges to P2 and P3, and also within the angle at P2 between the edges to P3 and P1.
        /// </summary>
        private Bitmap zeichneDreieck(ref Bitmap Graph, double[] P1, double[] P2, double[] P3, Color Farbe, double Transparenz)
        {
            //Farbrechnung
            int a;
            byte[] ByteFarbe;
            byte[] ByteArr = new byte[3];
            ByteArr[0] = Farbe.R;
            ByteArr[1] = Farbe.G;
            ByteArr[2] = Farbe.B;
            //Linienbestimmung
            int[] P1neu = new int[2];
            int[] P2neu = new int[2];
            int[] P3neu = new int[2];
            // The vertices become table indices, which are the pixel units of the bounding box and
            // counters below.
            P1neu[0] = getVektorkoord(ref xVektor, ref P1[0]);
            P1neu[1] = getVektorkoord(ref yVektor, ref P1[1]);
            P2neu[0] = getVektorkoord(ref xVektor, ref P2[0]);
            P2neu[1] = getVektorkoord(ref yVektor, ref P2[1]);
            P3neu[0] = getVektorkoord(ref xVektor, ref P3[0]);
            P3neu[1] = getVektorkoord(ref yVektor, ref P3[1]);
            int[,] iIDMatrix;
            //Farbe des jeweiligen Pixels bestimmen
            Color ColorAkt;

            // Swapping both coordinates with P2 and then with P3 leaves the leftmost vertex in P1.
            // The order of P2 and P3 is not fixed by this.
            if (P1neu[0] > P2neu[0]) //P2 nach rechts tauschen
            {
                int Vertausch = 0;
                while (Vertausch < 2)
                {
                    int[] altP1neu = new int[2];
                    altP1neu[Vertausch] = P1neu[Vertausch];
                    P1neu[Vertausch] = P2neu[Vertausch];
                    P2neu[Vertausch] = altP1neu[Vertausch];
                    Vertausch = Vertausch + 1;
                }
            }
            if (P1neu[0] > P3neu[0]) //P3 nach rechts tauschen
            {
                int Vertausch = 0;
                while (Vertausch < 2)
                {
                    int[] altP1neu = new int[2];
                    altP1neu[Vertausch] = P1neu[Vertausch];
                    P1neu[Vertausch] = P3neu[Vertausch];
                    P3neu[Vertausch] = altP1neu[Vertausch];
                    Vertausch = Vertausch + 1;
                }
            }

            int lx = Math.Min(Math.Min(P1neu[0], P2neu[0]), P3neu[0]);
            int Rx = Math.Max(Math.Max(P1neu[0], P2neu[0]), P3neu[0]);
            int ty = Math.Min(Math.Min(P1neu[1], P2neu[1]), P3neu[1]);
            int By = Math.Max(Math.Max(P1neu[1], P2neu[1]), P3neu[1]);

            // One counter per pixel of the bounding box, with both ends included; columns 4 to 7
            // give 4 counters.
            iIDMatrix = new int[((Rx - lx) + 1), (By - ty) + 1];

            // Directions from a vertex to the others, in the range -π..π. The x difference is the
            // first argument of Atan2, so the angles are measured from the y axis, and pixel
            // directions further down are measured the same way.
            double LinetoP2 = Math.Atan2(P1neu[0] - P2neu[0], P1neu[1] - P2neu[1]);
            double LinetoP3 = Math.Atan2(P1neu[0] - P3neu[0], P1neu[1] - P3neu[1]);
            double LineP2toP3 = Math.Atan2(P2neu[0] - P3neu[0], P2neu[1] - P3neu[1]);
            double LineP2toP1 = Math.Atan2(P2neu[0] - P1neu[0], P2neu[1] - P1neu[1]);
            double Vertauscht = 0;//links rechts vertauscht, wenn 1 -->größer +PI  
            double Vertauscht1 = 0;//Kreissegmente (-180 und 180 Grad) vertauscht, wenn 1 oder -1

            // If the two edge directions are more than π apart, the angle between them wraps
            // across ±π. The inside test then becomes at least the larger or at most the smaller,
            // instead of between the two, and Vertauscht records which of the two directions is
            // the larger. For edges at 170° and -170°, the inside is the 20° wedge through 180°,
            // so 175° and -178° both pass.
            if ((LinetoP2 - LinetoP3) > Math.PI)
            {
                Vertauscht = 1;
            }
            if ((LinetoP2 - LinetoP3) < ((-1) * Math.PI))
            {
                Vertauscht = -1;
            }
            if (((-1) * Math.PI) < (LinetoP2 - LinetoP3) && (LinetoP2 - LinetoP3) < Math.PI)
            {
                Vertauscht = 0;
            }
            //P2toP3
            if ((LineP2toP3 - LineP2toP1) > Math.PI)
            {
                Vertauscht1 = 1;
            }
            if ((LineP2toP3 - LineP2toP1) < ((-1) * Math.PI))
            {
                Vertauscht1 = -1;
            }
            if (((-1) * Math.PI) < (LineP2toP3 - LineP2toP1) && (LineP2toP3 - LineP2toP1) < Math.PI)
            {
                Vertauscht1 = 0;
            }

            for (int xAchse = 0; xAchse <= (Rx - lx); xAchse++)
            {
                for (int hoeheyAchse = 0; hoeheyAchse <= (By - ty); hoeheyAchse++)
                {
                    // Direction from the pixel to P1. Pixels within the angle at P1 raise their
                    // counter to 1.
                    double LinetoPixel = Math.Atan2(P1neu[0] - xAchse - lx, P1neu[1] - hoeheyAchse - ty);
                    if (Vertauscht == 0 && LinetoPixel >= Math.Min(LinetoP2, LinetoP3) && LinetoPixel <= Math.Max(LinetoP2, LinetoP3))
                    {
                        iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                    }
                    if (Vertauscht == 1)
                    {
                        if (LinetoPixel >= LinetoP2 || LinetoPixel <= LinetoP3)
                        {
                            iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                        }
                    }
                    if (Vertauscht == -1)
                    {
                        if (LinetoPixel <= LinetoP2 || LinetoPixel >= LinetoP3)
                        {
                            iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                        }
                    }
                    // Only pixels already inside the angle at P1 get the second test, so a counter
                    // of 2 means inside both angles and therefore inside the triangle. The
                    // comparisons include equality, so pixels exactly on an edge direction count
                    // as inside.
                    if (iIDMatrix[xAchse, hoeheyAchse] != 0)
                    {
                        double LineP2toPixel = Math.Atan2(P2neu[0] - xAchse - lx, P2neu[1] - hoeheyAchse - ty);
                        if (Vertauscht1 == 0 && LineP2toPixel >= Math.Min(LineP2toP3, LineP2toP1) && LineP2toPixel <= Math.Max(LineP2toP3, LineP2toP1))
                        {
                            iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                        }
                        if (Vertauscht1 == 1)
                        {
                            if (LineP2toPixel >= LineP2toP3 || LineP2toPixel <= LineP2toP1)
                            {
                                iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                            }
                        }
                        if (Vertauscht1 == -1)
                        {
                            if (LineP2toPixel <= LineP2toP3 || LineP2toPixel >= LineP2toP1)
                            {
                                iIDMatrix[xAchse, hoeheyAchse] = iIDMatrix[xAchse, hoeheyAchse] + 1;
                            }
                        }
                    }
                }
            }
            ByteFarbe = new byte[3];
            for (int xAchse = 0; xAchse <= (Rx - lx); xAchse++)
            {
                for (int hoeheyAchse = 0; hoeheyAchse <= (By - ty); hoeheyAchse++)
                {
                    // Each channel becomes Farbe * Transparenz + old * (1 - Transparenz). With
                    // 0.7, a blue of 0 over white 255 gives 76.5, which Convert.ToByte rounds to
                    // the even 76. A result outside 0..255 would throw. The pixel is placed with
                    // the same margin mapping as the line helpers.
                    if (iIDMatrix[xAchse, hoeheyAchse] == 2)
                    {
                        ColorAkt = Graph.GetPixel(Bildrand + xAchse + lx, Bildhoehe - Bildrand - (hoeheyAchse + ty));
                        ByteFarbe[0] = ColorAkt.R;
                        ByteFarbe[1] = ColorAkt.G;
                        ByteFarbe[2] = ColorAkt.B;

                        for (a = 0; a < 3; a++)
                        {
                            ByteFarbe[a] = Convert.ToByte((ByteArr[a] * Transparenz) + (ByteFarbe[a] * (1-Transparenz)));
                        }
                        Graph.SetPixel(Bildrand + xAchse + lx, Bildhoehe - Bildrand - (hoeheyAchse + ty), Color.FromArgb(255, ByteFarbe[0], ByteFarbe[1], ByteFarbe[2]));
                    }
                }
            }
            return Graph;
        }
        /// <summary>
        /// Maps a height to a colour on the current ZMIN..ZMAX range of the fields: dark blue at
        /// the bottom, through blue, cyan, green and yellow, to red at the top. Heights outside the
        /// range get fixed dark colours.
        /// </summary>
        private Color gebeFarbe(double ZMittel)
        {
            // If ZMAX equals ZMIN, a height inside the range gives the share 0/0 = NaN. No band
            // below matches, and the colour comes out black.
            double ZAbst = ZMAX - ZMIN;
            double R = 0;
            double G = 0;
            double B = 0;

            if (ZMittel < ZMIN)
            { //Wert unter dem Minimum
                return Color.FromArgb(255, 0, 0, 128);
            }
            if (ZMittel > ZMAX)
            { //Wert über dem Maximum
                return Color.FromArgb(255, 128, 0, 0);
            }

            // The bands are shares of the range: blue up to 0.4, then green, then red from 0.6.
            if (((ZMittel - ZMIN) / ZAbst) <= 0.4)
            {
                // At a share of 0, blue is 128 and green 0. At 0.2, blue reaches its cap of 255.
                // At 0.4, green is 254.6, which the int cast at the end truncates to 254.
                B = Math.Min(255, ((((ZMittel - ZMIN) / ZAbst)) * (637.5)) + 128);
                G = Math.Max(0, (((ZMittel - ZMIN) / ZAbst) * (1274)) - 255);
                R = 0;
            }
            if (((ZMittel - ZMIN) / ZAbst) > 0.4 && ((ZMittel - ZMIN) / ZAbst) < 0.6)
            {
                // Blue falls from 255 to 0 and red rises from 0 to 255 across this band. At 0.5,
                // both are 127.5 and become 127.
                B = Math.Max(0, (-((ZMittel - ZMIN) / ZAbst) * (1275)) + 765);
                G = 255;
                R = Math.Max(0, (((ZMittel - ZMIN) / ZAbst) * (1275)) - (510));
            }
            if (((ZMittel - ZMIN) / ZAbst) >= 0.6)
            {
                // Red stays at 255 in this band, because 637.5 times the share plus 765 always
                // exceeds the cap. Green falls from 255 at 0.6 to 0 at 0.8 and then stays at 0.
                R = Math.Min(255, (((ZMittel - ZMIN) / ZAbst) * (1275D / 2D)) + 765);
                G = Math.Max(0, (-((ZMittel - ZMIN) / ZAbst) * (1275)) + 1020);
                B = 0;
            }
            return Color.FromArgb(255, (int)R, (int)G, (int)B);
        }

        /// <summary>
        /// Marks the range with dots rather than lines. For each y below ny, dots go up the wall x
        /// = nx at multiples of the step, stopping above ZMAX. For each x below nx, dots go up the
        /// wall y = ny. Then one dot at ZMIN is set for each grid point with both indices below the
        /// highest.
        /// </summary>
        private Bitmap zeichnePunktmuster(ref Bitmap Graph, int[] matrixsize)
        {
            int y;
            int x;
            double ZAbst;
            double Zfk;
            double[] v1_1;
            double[] v1_2;
            v1_1 = new double[3];
            v1_2 = new double[3];
            ZAbst = ZMAX - ZMIN;
            // Here the threshold is 0.6, so a range of 30 gives step 1. A range of 70 gives step
            // 10.
            if (Math.Log10(ZAbst)-Math.Floor(Math.Log10(ZAbst)) < 0.6) 
            {
                Zfk = Math.Floor(Math.Log10(ZAbst)) - 1;
            }
            else 
            {
                Zfk = Math.Floor(Math.Log10(ZAbst));
            }
            Color ColorHG = Color.FromArgb(255, 180, 180, 180);
            Color ColorVG = Color.FromArgb(255, 70, 70, 70);
            v1_1[0] = matrixsize[0];
            for (y = 0; y < matrixsize[1]; y++) 
            {
	            v1_1[1] = y;
	            // Levels start at one step, so no dot is set at 0. At most 999 levels are dotted
	            // here, and at most 99 on the other wall.
	            for (x = 1; x < 1000; x++) 
                {
	                v1_1[2] = Math.Pow(10,Zfk)*x;
	                if (v1_1[2] > ZMAX) 
                    {
                        break;
                    }
	                v1_2 = transformKoord(v1_1);
	                if ((y % 1) == 0 && (x % 1) == 0) 
                    {
		                drawPunkt(ref Graph, v1_2, ColorVG);
	                }
                    else 
                    {
		                drawPunkt(ref Graph, v1_2, ColorHG);
	                }
	            }
            }
            Color ColorPH = Color.FromArgb(255, 100, 100, 100);
            v1_1[1] = matrixsize[1];
            for (y = 0; y < matrixsize[0]; y++) 
            {
                v1_1[0] = y;
                for (x = 1; x < 100; x++) 
                {
	                v1_1[2] = Math.Pow(10,Zfk)*x;
	                if (v1_1[2] > ZMAX) 
                    {
                        break;
                    }
	                v1_2 = transformKoord(v1_1);
	                drawPunkt(ref Graph, v1_2, ColorPH);
	            }
            }
            v1_1[2] = ZMIN;
            for (x = 0; x < matrixsize[0]; x++) 
            {
	            v1_1[0] = x;
	            for (y = 0; y < matrixsize[1]; y++) 
                {
	                v1_1[1] = y;
	                v1_2 = transformKoord(v1_1);
	                drawPunkt(ref Graph, v1_2, ColorPH);
	            }
            }
            return Graph;
        }
        // Gibt den höchsten Index jeder Dimension zurück, nicht die Anzahl
        private int[] getmatrixsize(ref double[,] Matrix)
        {
            int[] matrixsize = new int[2];
            matrixsize[0] = Matrix.GetUpperBound(0);
            matrixsize[1] = Matrix.GetUpperBound(1);
            return matrixsize;
        }
        /// <summary>
        /// Starting at -9E+99, any larger element replaces the start value. NaN entries are never
        /// taken, because every comparison with NaN is false.
        /// </summary>
        private double getMaximaMatrix(ref double[,] Matrix)
        {
            double maxi;
            int x;
            int y;
            int[] matrixsize;
            matrixsize = getmatrixsize(ref Matrix);
            maxi = -9E+99;
            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    if (Matrix[x, y] > maxi)
                    {
                        maxi = Matrix[x, y];
                    }
                }
            }
            return maxi;
        }
        /// <summary>
        /// The mirror of the maximum search: it starts at 9E+99 and keeps any smaller element.
        /// </summary>
        private double getMinimaMatrix(ref double[,] Matrix)
        {
            double mini;
            int x;
            int y;
            int[] matrixsize;
            matrixsize = getmatrixsize(ref Matrix);
            mini = 9E+99;
            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    if (Matrix[x, y] < mini)
                    {
                        mini = Matrix[x, y];
                    }
                }
            }
            return mini;
        }
        /// <summary>
        /// Reverses the second index into a new array of the same size. With a highest index of 3,
        /// column 0 trades places with 3 and column 1 with 2.
        /// </summary>
        private double[,] spiegleXMatrix(ref double[,] Matrix)
        {
            int x;
            int y;
            int[] matrixsize;
            matrixsize = getmatrixsize(ref Matrix);
            
            double[,] ergMatrix = new double[matrixsize[0]+1,matrixsize[1]+1];

            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    ergMatrix[x, matrixsize[1]-y] = Matrix[x, y];
                }
            }
            
            return ergMatrix;
        }
        /// <summary>
        /// Reverses the first index into a new array of the same size. With a highest index of 3,
        /// row 0 trades places with 3 and row 1 with 2.
        /// </summary>
        private double[,] spiegleYMatrix(ref double[,] Matrix)
        {
            int x;
            int y;
            int[] matrixsize;
            matrixsize = getmatrixsize(ref Matrix);
            double[,] ergMatrix = new double[matrixsize[0]+1,matrixsize[1]+1];

            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    ergMatrix[matrixsize[0]-x, y] = Matrix[x, y];
                }
            }

            return ergMatrix;
        }
        /// <summary>
        /// The result has its dimensions swapped, so a 3 by 5 array becomes 5 by 3.
        /// </summary>
        private double[,] tauschXYMatrix(ref double[,] Matrix)
        {
            int x;
            int y;
            int[] matrixsize;
            matrixsize = getmatrixsize(ref Matrix);
            double[,] ergMatrix = new double[matrixsize[1] + 1, matrixsize[0] + 1];

            for (x = 0; x <= matrixsize[0]; x++) 
            {
                for (y = 0; y <= matrixsize[1]; y++) 
                {
                    ergMatrix[y, x] = Matrix[x, y];
                }
            }
            return ergMatrix;
        }
        /// <summary>
        /// Swaps the second and third entries in place and returns the same array.
        /// </summary>
        private double[] tauscheYZ(ref double[] Koord)
        {
            double cache;
            cache = Koord[2];
            Koord[2] = Koord[1];
            Koord[1] = cache;
            return Koord;
        }
        /// <summary>
        /// Rotates the point about the height axis by az, then mixes the rotated y with the height
        /// by el, and returns a new array of projected x, projected y and the remaining value. With
        /// az 0 and el 90, the point (1, 2, 3) gives (1, 3, 2), so projected y is the height. With
        /// el 0, it gives (1, 2, 3). With az 90, projected x becomes -2.
        /// </summary>
        private double[] transformKoord(double[] Koord)
        {
            double x;
            double[] result = new double[3];
            result[0] = (Math.Cos(az * Math.PI / 180) * Koord[0]) - (Math.Sin(az * Math.PI / 180) * Koord[1]);
            result[1] = (Math.Sin(az * Math.PI / 180) * Koord[0]) + (Math.Cos(az * Math.PI / 180) * Koord[1]);
            x = result[1];
            result[1] = (x * Math.Sin(el * Math.PI / 180)) + (Koord[2] * Math.Cos(el * Math.PI / 180));
            result[2] = (x * Math.Cos(el * Math.PI / 180)) + (Koord[2] * Math.Sin(el * Math.PI / 180));
            result = tauscheYZ(ref result);
            return result;
        }
        private Bitmap drawVektor(ref Bitmap Graph, double[] Startpunkt, double[] Endpunkt, Color Farbe)
        {
	        int a;
	        double m;
	        double[] Richtung = new double[3];
	        int xpos;
	        int ypos;
	        int xpos2;
	        int ypos2;
	        int xpos3;
	        int ypos3;
	        bool schleife = true;
	        double[] E = new double[3];
	        double[] S = new double[3];
	        // Working copies keep the caller's arrays unchanged by the reordering below.
	        Array.Copy(Endpunkt, E, 3);
	        Array.Copy(Startpunkt, S, 3);
	        // Ordering by y lets the y-major branch run its loop forward without any further swap.
	        if (E[1] < S[1]) 
            {
		        for (a = 0; a < 3; a++) 
                {
			        Richtung[a] = S[a];
			        S[a] = E[a];
			        E[a] = Richtung[a];
		        }
	        }
	        for (a = 0; a < 3; a++) 
            {
		        Richtung[a] = E[a] - S[a];
	        }
            // Compares the run of the line in table steps. If it spans 30 columns and 10 rows, it
            // is stepped along x with one pixel per column. A zero-length line takes this branch,
            // finds equal indices and draws nothing, so no division happens.
            if (Math.Abs((Richtung[0] / (xVektor[1] - xVektor[0]))) >= Math.Abs((Richtung[1] / (yVektor[1] - yVektor[0])))) 
            {
		        xpos = getVektorkoord(ref xVektor, ref S[0]);
		        xpos2 = getVektorkoord(ref xVektor, ref E[0]);
                // The y ordering says nothing about x, so the column range is put in order here.
                if (xpos > xpos2)
                {
                    a = xpos;
                    xpos = xpos2;
                    xpos2 = a;
                }
		        while (schleife == true) 
                {
                    // Columns from the start up to one before the end get one pixel each; the end
                    // column itself is not drawn. For an increasing table, looking up entry a
                    // returns a + 1, so the pixel sits in column Bildrand + a + 1.
                    for (a = xpos; a <= xpos2 - 1; a++)
                    {
                        m = S[1] + (xVektor[a] - S[0]) * (Richtung[1] / Richtung[0]);
                        xpos3 = getVektorkoord(ref xVektor, ref xVektor[a]);
                        ypos3 = getVektorkoord(ref yVektor, ref m);
                        Graph.SetPixel(Bildrand + xpos3, Bildhoehe - Bildrand - ypos3, Farbe);
                    }
                    schleife = false;
		        }
	        }
            else 
            {
		        // S already has the smaller y, so ypos is at most ypos2 and rows run upward from
		        // the start.
		        ypos = getVektorkoord(ref yVektor, ref S[1]);
		        ypos2 = getVektorkoord(ref yVektor, ref E[1]);
		        while (schleife == true) 
                {
		            for (a = ypos; a <= ypos2 - 1; a++) 
                    {
			            m = S[0] + (yVektor[a] - S[1]) * (Richtung[0] / Richtung[1]);
			            ypos3 = getVektorkoord(ref yVektor, ref yVektor[a]);
			            xpos3 = getVektorkoord(ref xVektor, ref m);
			            Graph.SetPixel(Bildrand+xpos3, Bildhoehe - Bildrand - ypos3, Farbe);
                    }
		            schleife = false;
		        }
	        }
	        return Graph;
        }
        /// <summary>
        /// Draws like drawVektor, but sets only every third table index, leaving two gaps each
        /// time. It reorders the caller's arrays in place rather than copies, so after a call the
        /// start and end may be exchanged.
        /// </summary>
        private Bitmap drawVektorPunktLochLochLoch(ref Bitmap Graph, double[] Startpunkt, double[] Endpunkt, Color Farbe)
        {
	        int a;
	        double m;
	        double[] Richtung = new double[3];
	        int xpos;
	        int ypos;
	        int xpos2;
	        int ypos2;
	        int xpos3;
	        int ypos3;
	        bool schleife = true;
	        if (Endpunkt[1] < Startpunkt[1]) 
            {
		        for (a = 0; a < 3; a++) 
                {
			        Richtung[a] = Startpunkt[a];
			        Startpunkt[a] = Endpunkt[a];
			        Endpunkt[a] = Richtung[a];
		        }
	        }
	        for (a = 0; a < 3; a++) 
            {
		        Richtung[a] = Endpunkt[a] - Startpunkt[a];
	        }
            if (Math.Abs((Richtung[0] / (xVektor[1] - xVektor[0]))) >= Math.Abs((Richtung[1] / (yVektor[1] - yVektor[0])))) 
            {
		        xpos = getVektorkoord(ref xVektor, ref Startpunkt[0]);
		        xpos2 = getVektorkoord(ref xVektor, ref Endpunkt[0]);
                if (xpos > xpos2)
                {
                    a = xpos;
                    xpos = xpos2;
                    xpos2 = a;
                }
		        while (schleife == true) 
                {
                    for (a = xpos; a <= (xpos2 - 1); a+=3)
                    {
                        m = Startpunkt[1] + (xVektor[a] - Startpunkt[0]) * (Richtung[1] / Richtung[0]);
                        xpos3 = getVektorkoord(ref xVektor, ref xVektor[a]);
                        ypos3 = getVektorkoord(ref yVektor, ref m);
                        Graph.SetPixel(Bildrand + xpos3, Bildhoehe - Bildrand - ypos3, Farbe);
                    }
                    schleife = false;
		        }
	        }
            else 
            {
		        ypos = getVektorkoord(ref yVektor, ref Startpunkt[1]);
		        ypos2 = getVektorkoord(ref yVektor, ref Endpunkt[1]);
		        while (schleife == true) 
                {
		            for (a = ypos; a <= (ypos2 - 1); a+=3) 
                    {
			            m = Startpunkt[0] + (yVektor[a] - Startpunkt[1]) * (Richtung[0] / Richtung[1]);
			            ypos3 = getVektorkoord(ref yVektor, ref yVektor[a]);
			            xpos3 = getVektorkoord(ref xVektor, ref m);
			            Graph.SetPixel(Bildrand+xpos3, Bildhoehe - Bildrand - ypos3, Farbe);
                    }
		            schleife = false;
		        }
	        }
	        return Graph;
        }

        /// <summary>
        /// Sets one pixel at the table position of the point, with the same margin mapping as the
        /// line helpers.
        /// </summary>
        private Bitmap drawPunkt(ref Bitmap Graph, double[] Startpunkt, Color Farbe)
        {
            int xx = getVektorkoord(ref xVektor, ref Startpunkt[0]);
            int yy = getVektorkoord(ref yVektor, ref Startpunkt[1]);
            Graph.SetPixel(Bildrand + xx, Bildhoehe - Bildrand - yy, Farbe);

            return Graph;
        }
        /// <summary>
        /// Returns the index of the first table entry greater than Koord, from 0 up to the table
        /// length. With the table 0, 2, 4, 6, 8: Koord 5 and Koord 4 both give 3, Koord 10 or 20
        /// gives 5, and -3 gives 0.
        /// </summary>
        private int getVektorkoord(ref double[] Vektor, ref double Koord)
        {
            // The distance from the start divided by the step width, floored, is a lower bound of
            // the answer. The loop below finds the first entry greater than Koord.
            double Pos = ((Koord - Vektor[0]) / (Vektor[1] - Vektor[0]));
            // Anything past the end returns the length at once. This also keeps Pos within the
            // Int16 conversion below, as long as the table has at most 32767 entries.
            if (Pos > Vektor.Length)
            {
                return (Vektor.Length);
            }
            // A point below the table, or a table whose entries are all equal (NaN), starts at 0.
            if (!(Pos >= 0))
            {
                Pos = 0;
            }
            int c = Convert.ToInt16(Math.Floor(Pos));
            for (; c < Vektor.Length; c++)
            {
                if (Vektor[c] > Koord)
                {
                    break;
                }
            }
            return (c);
        }
    }
}
