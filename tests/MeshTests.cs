using System;
using System.Drawing;
using System.Linq;
using AKFB_2;
using Xunit;

public class MeshTests
{
    // Die Matrix aus den Issues: m[x,y] = off + s·(0.5 + 0.3·sin(x/2) + 0.2·cos(y/1.5))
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

    // Rampe in der ersten Dimension, 0..4
    static double[,] Rampe()
    {
        double[,] Matrix = new double[5, 5];
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                Matrix[x, y] = x;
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

    static Point[] Pixel(Bitmap Bild, int R, int G, int B)
    {
        return Pixel(Bild, c => c.R == R && c.G == G && c.B == B);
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
    public void FlaechenInHoehenfarbeMitTransparenz()
    {
        // Zellmittel 0.5 .. 3.5 auf 0..4 von oben gesehen: je ein Band von gebeFarbe
        Bitmap Deckend = Zeichne(Rampe(), 0, 0, m => { m.zeichneFlächen = true; m.pTransparenz = 1; });
        Assert.NotEmpty(Pixel(Deckend, 0, 0, 207));
        Assert.NotEmpty(Pixel(Deckend, 0, 222, 255));
        Assert.NotEmpty(Pixel(Deckend, 255, 223, 0));
        Assert.NotEmpty(Pixel(Deckend, 255, 0, 0));

        // 0.7 deckt das Rot zu 70 % über Weiß
        Bitmap Durchsichtig = Zeichne(Rampe(), 0, 0, m => m.zeichneFlächen = true);
        Assert.NotEmpty(Pixel(Durchsichtig, 255, 77, 77));
        Assert.Empty(Pixel(Durchsichtig, 255, 0, 0));
    }

    [Fact]
    public void WerteAusserhalbZMINundZMAXDunkel()
    {
        Bitmap Bild = Zeichne(Rampe(), 0, 0, m => { m.zeichneFlächen = true; m.pTransparenz = 1; m.ZMIN = 1; m.ZMAX = 3; });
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
}
