using System;
using System.Collections.Generic;
using System.Drawing;
using DllSplitImage;

// prints the rectangle of each dark block of the picture given by its path, one a line
class Program
{
    static void Main(string[] args)
    {
        Image img = Image.FromFile(args[0]);
        List<Rectangle> rectList = new ImageProcess().splitImage(img);
        for (int i = 0; i < rectList.Count; i++)
            Console.WriteLine(rectList[i]);
    }
}
