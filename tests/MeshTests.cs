using System;
using System.Drawing;
using System.Linq;
using AKFB_2;
using Xunit;

public class MeshTests
{
    // Testmatrix: m[x,y] = off + s·(0.5 + 0.3·sin(x/2) + 0.2·cos(y/1.5))
    static double[,] Welle(double s, double off)
    {
        double[,] Matrix = new double[10, 7];
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                Matrix[x, y] = off + s * (0.5 + 0.3 * Math.Sin(x / 2.0) + 0.2 * Math.Cos(y / 1.5));
            }
        }
        return Matrix;
    }

    // Rampe in der ersten Dimension, off..off+4
    static double[,] Rampe(double off)
    {
        double[,] Matrix = new double[5, 5];
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                Matrix[x, y] = off + x;
            }
        }
        return Matrix;
    }

    static Point[] Pixel(Bitmap Bild, Func<Color, bool> Passt)
    {
        return (from x in Enumerable.Range(0, Bild.Width)
                from y in Enumerable.Range(0, Bild.Height)
                where Passt(Bild.GetPixel(x, y))
                select new Point(x, y)).ToArray();
    }

    // Wie viele Pixel nur in einem der beiden Bilder schwarz sind
    static int Unterschied(Bitmap A, Bitmap B)
    {
        return (from x in Enumerable.Range(0, A.Width)
                from y in Enumerable.Range(0, A.Height)
                where (A.GetPixel(x, y).R == 0) != (B.GetPixel(x, y).R == 0)
                select x).Count();
    }

    static Point[] Pixel(Bitmap Bild, int R, int G, int B)
    {
        return Pixel(Bild, c => c.R == R && c.G == G && c.B == B);
    }

    // Zellmittel 0.5 .. 3.5 einer Rampe über 4, von oben gesehen und deckend: je ein Band von gebeFarbe
    static void ZeigtAlleBaender(Bitmap Bild)
    {
        Assert.NotEmpty(Pixel(Bild, 0, 0, 207));
        Assert.NotEmpty(Pixel(Bild, 0, 222, 255));
        Assert.NotEmpty(Pixel(Bild, 255, 223, 0));
        Assert.NotEmpty(Pixel(Bild, 255, 0, 0));
    }

    static Bitmap Zeichne(double[,] Matrix, int az, int el, Action<mesh> Einstellen = null)
    {
        mesh Mesh = new mesh(300, 220);
        Mesh.az = az;
        Mesh.el = el;
        if (Einstellen != null)
        {
            Einstellen(Mesh);
        }
        return Mesh.createmesh(Matrix);
    }

    [Fact]
    public void ZeichnetMeshAusBlickwinkel()
    {
        Bitmap Bild = Zeichne(Welle(10, 0), 30, 30);
        Bitmap Anders = Zeichne(Welle(10, 0), 60, 30);

        Assert.Equal(new Size(300, 220), Bild.Size);
        Assert.True(Pixel(Bild, 0, 0, 0).Length > 500);
        Assert.Empty(Pixel(Bild, c => c.ToArgb() != Color.White.ToArgb() && c.ToArgb() != Color.Black.ToArgb()));
        Assert.NotEqual(Pixel(Bild, 0, 0, 0), Pixel(Anders, 0, 0, 0));
    }

    [Fact]
    public void ZweiterAufrufWieEinNeuesMesh()
    {
        mesh Mesh = new mesh(300, 220);
        Mesh.az = 30;
        Mesh.el = 30;
        Mesh.createmesh(Welle(10, 0));
        Mesh.az = 60;

        Assert.Equal(0, Unterschied(Mesh.createmesh(Welle(1000, 50)), Zeichne(Welle(1000, 50), 60, 30)));
    }

    [Fact]
    public void FlaechenInHoehenfarbeMitTransparenz()
    {
        ZeigtAlleBaender(Zeichne(Rampe(0), 0, 0, m => { m.zeichneFlächen = true; m.pTransparenz = 1; }));

        // 0.7 deckt das Rot zu 70 % über Weiß
        Bitmap Durchsichtig = Zeichne(Rampe(0), 0, 0, m => m.zeichneFlächen = true);
        Assert.NotEmpty(Pixel(Durchsichtig, 255, 77, 77));
        Assert.Empty(Pixel(Durchsichtig, 255, 0, 0));
    }

    [Fact]
    public void WerteAusserhalbZMINundZMAXDunkel()
    {
        Bitmap Bild = Zeichne(Rampe(0), 0, 0, m => { m.zeichneFlächen = true; m.pTransparenz = 1; m.ZMIN = 1; m.ZMAX = 3; });
        Point[] Unten = Pixel(Bild, 0, 0, 128);
        Point[] Oben = Pixel(Bild, 128, 0, 0);

        Assert.NotEmpty(Unten);
        Assert.NotEmpty(Oben);
        Assert.True(Unten.Average(p => p.X) < Oben.Average(p => p.X));
    }

    [Theory]
    [InlineData(false, false, false, true, false)]
    [InlineData(false, false, true, false, false)]
    [InlineData(false, true, false, true, true)]
    [InlineData(true, false, false, false, true)]
    public void DrehtUndSpiegeltMatrix(bool TauscheXY, bool SpiegleX, bool SpiegleY, bool Rechts, bool Oben)
    {
        // Eine Spitze in der Zelle bei hohem x und kleinem y, von oben gesehen
        double[,] Matrix = new double[5, 5];
        Matrix[4, 0] = 10;
        Bitmap Bild = Zeichne(Matrix, 0, 0, m =>
        {
            m.zeichneFlächen = true;
            m.pTransparenz = 1;
            m.tauscheXY_von_Matrix = TauscheXY;
            m.spiegleX_von_Matrix = SpiegleX;
            m.spiegleY_von_Matrix = SpiegleY;
        });
        Point[] Spitze = Pixel(Bild, c => c.G > 0 && c.R == 0);

        Assert.NotEmpty(Spitze);
        Assert.Equal(Rechts, Spitze.Average(p => p.X) > 150);
        Assert.Equal(Oben, Spitze.Average(p => p.Y) < 110);
    }

    [Theory]
    [InlineData(225)]
    [InlineData(315)]
    public void KastenkantenBleibenAnIhrenEcken(int az)
    {
        // Um 180° gedreht (beide Spiegelungen) und von az - 180 gesehen ist es dasselbe Bild. Nur
        // gepunktete Linien dürfen auf einem anderen Punkt beginnen; eine falsche Kante ist eine ganze Linie.
        Bitmap Bild = Zeichne(Welle(10, 0), az, 30);
        Bitmap Gedreht = Zeichne(Welle(10, 0), az - 180, 30, m => { m.spiegleX_von_Matrix = true; m.spiegleY_von_Matrix = true; });
        int Anders = Unterschied(Bild, Gedreht);

        Assert.True(Anders < 150, Anders + " Pixel anders");
    }

    [Theory]
    [InlineData(0)]
    [InlineData(180)]
    public void GrosseWerteWieKleineVonDerSeite(int az)
    {
        // Bei el = 90 ist die Höhe die einzige Bildhöhe: das 100fache zeichnet dasselbe Bild
        Assert.Equal(0, Unterschied(Zeichne(Welle(10, 0), az, 90), Zeichne(Welle(1000, 0), az, 90)));
    }

    [Fact]
    public void PunkteUnterDerTabelleUndGleicheEintraege()
    {
        // Die Matrix reicht unter das ZMIN des Aufrufers
        Assert.NotEmpty(Pixel(Zeichne(Welle(10, 0), 0, 90, m => { m.ZMIN = 3; m.ZMAX = 8; }), 0, 0, 0));
        // Konstante Matrix und eine einzelne Zeile: alle Einträge einer Tabelle gleich
        Assert.NotEmpty(Pixel(Zeichne(new double[,] { { 5, 5, 5 }, { 5, 5, 5 } }, 30, 30), 0, 0, 0));
        Assert.NotEmpty(Pixel(new mesh(300, 220).createmesh(new double[,] { { 1, 2, 3, 4 } }), 0, 0, 0));
    }

    [Theory]
    [InlineData(50, 30, 30)]
    [InlineData(0, 30, 90)]
    [InlineData(-50, 30, 30)]
    public void HoehenlinienImKasten(double off, int az, int el)
    {
        // Die tiefste Kastenecke liegt in der Zeile über Bildhoehe - Bildrand; darunter landet nur,
        // was unter dem Kasten liegt. Über Bildrand liegt nur die oberste Ecke oder Kante, keine
        // ganze Höhenlinie.
        Point[] Schwarz = Pixel(Zeichne(Welle(10, off), az, el), 0, 0, 0);

        Assert.NotEmpty(Schwarz);
        Assert.DoesNotContain(Schwarz, p => p.Y >= 220 - 10);
        Assert.True(Schwarz.Count(p => p.Y < 10) < 20);
    }

    [Fact]
    public void FarbenAlsAnteilDesBereichs()
    {
        // Um -2 verschoben (-2..2) bekommt die Rampe dieselben Farben wie 0..4
        ZeigtAlleBaender(Zeichne(Rampe(-2), 0, 0, m => { m.zeichneFlächen = true; m.pTransparenz = 1; }));
    }
}
