using System;
using System.Drawing.Imaging;
using AKFB_2;
using AKFB_2._;

// Zeichnet eine kleine Reihe als Liniengraf und eine kleine Matrix als Mesh
// und speichert beide als PNG im aktuellen Ordner.
class Program
{
    static void Main()
    {
        double[] Reihe = new double[50];
        for (int i = 0; i < Reihe.Length; i++)
        {
            Reihe[i] = 10 * Math.Sin(i / 5.0);
        }
        myGraph Graf = new myGraph(400, 300);
        Graf.createGraph(ref Reihe).Save("graph.png", ImageFormat.Png);

        double[,] Matrix = new double[10, 7];
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 7; y++)
            {
                Matrix[x, y] = 10 * (0.5 + 0.3 * Math.Sin(x / 2.0) + 0.2 * Math.Cos(y / 1.5));
            }
        }
        mesh Mesh = new mesh(400, 300);
        Mesh.az = 30;
        Mesh.el = 30;
        Mesh.zeichneFlächen = true;
        Mesh.createmesh(Matrix).Save("mesh.png", ImageFormat.Png);

        Console.WriteLine("graph.png und mesh.png geschrieben");
    }
}
