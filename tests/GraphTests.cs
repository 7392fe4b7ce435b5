/*
 * Checks how myGraph.createGraph draws a series into a bitmap of the requested size. Each test
 * looks at which pixel rows hold the line colour or black, so it checks vertical placement and
 * scaling but not horizontal layout. Black shows only when the coordinate system is drawn.
 */
using System.Drawing;
using System.Linq;
using AKFB_2._;
using Xunit;

public class GraphTests
{
    static readonly Color Linie = Color.FromArgb(255, 20, 20, 20);
    static readonly Color Schwarz = Color.FromArgb(255, 0, 0, 0);

    /// <summary>
    /// Gives, in ascending order, every row with at least one pixel whose ARGB matches Farbe
    /// exactly, so nearby shades count as absent.
    /// </summary>
    static int[] Zeilen(Bitmap Bild, Color Farbe)
    {
        return Enumerable.Range(0, Bild.Height)
            .Where(y => Enumerable.Range(0, Bild.Width).Any(x => Bild.GetPixel(x, y).ToArgb() == Farbe.ToArgb()))
            .ToArray();
    }

    [Fact]
    public void ZeichnetLinieMitOderOhneKoordinatensystem()
    {
        double[] Reihe = { 0, 3, 1, 4, 2 };
        Bitmap MitAchsen = new myGraph(200, 150).createGraph(ref Reihe);
        myGraph OhneAchsen = new myGraph(200, 150);
        OhneAchsen.ZeichneKoordSystem = false;
        Bitmap NurLinie = OhneAchsen.createGraph(ref Reihe);

        Assert.Equal(new Size(200, 150), MitAchsen.Size);
        Assert.NotEmpty(Zeilen(MitAchsen, Linie));
        Assert.NotEmpty(Zeilen(MitAchsen, Schwarz));
        Assert.NotEmpty(Zeilen(NurLinie, Linie));
        Assert.Empty(Zeilen(NurLinie, Schwarz));
    }

    [Fact]
    public void YBereichAusDatenOderVomAufrufer()
    {
        double[] Reihe = { 0, 10 };
        myGraph AusDaten = new myGraph(200, 150);
        AusDaten.ZeichneKoordSystem = false;
        int[] Voll = Zeilen(AusDaten.createGraph(ref Reihe), Linie);

        myGraph Gesetzt = new myGraph(200, 150);
        Gesetzt.ZeichneKoordSystem = false;
        Gesetzt.ymin = -100;
        Gesetzt.ymax = 100;
        int[] Flach = Zeilen(Gesetzt.createGraph(ref Reihe), Linie);

        // Plotfläche 70 px hoch: aus den Daten füllt die Linie sie fast, bei -100..100 nur ein Zwanzigstel
        Assert.True(Voll.Max() - Voll.Min() > 50);
        Assert.True(Flach.Max() - Flach.Min() < 10);
        // The values 0..10 sit just above the middle of -100..100, so the flat line lands near the
        // centre rows of the plot area.
        Assert.True(Flach.Min() < 75 && Flach.Max() > 60);

        // Ein zweiter Aufruf nimmt den Bereich seiner eigenen Daten
        double[] Andere = { 50, 60 };
        // Both series rise from their own minimum to their own maximum, so scaling each to its own
        // range puts both lines on the same rows.
        Assert.Equal(Voll, Zeilen(AusDaten.createGraph(ref Andere), Linie));
    }

    [Fact]
    public void KonstanteReiheZeichnetLinie()
    {
        double[] Reihe = { 5, 5, 5 };
        myGraph Graf = new myGraph(200, 150);
        Graf.ZeichneKoordSystem = false;

        // A series with no spread must still give a line, here on exactly one row.
        Assert.Single(Zeilen(Graf.createGraph(ref Reihe), Linie));
    }

    [Fact]
    public void SteileLinieBleibtOhneLuecke()
    {
        double[] Reihe = { 0, 100, 0 };
        myGraph Graf = new myGraph(300, 200);
        Graf.ZeichneKoordSystem = false;
        int[] Belegt = Zeilen(Graf.createGraph(ref Reihe), Linie);

        // The row count equals the span plus one only when no row between the top and bottom is
        // left empty.
        Assert.Equal(Belegt.Max() - Belegt.Min() + 1, Belegt.Length);
        Assert.True(Belegt.Length > 100);
    }
}
