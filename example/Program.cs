using System;
using System.Collections.Generic;
using System.Drawing;
using DllFastFilterRectByDistance;

// Indexes a few rectangles of a 1000 by 800 image in both classes, prints the neighbours of one,
// removes one and prints the neighbours again.
List<Rectangle> rects = new List<Rectangle>
{
    new Rectangle(100, 100, 10, 10),
    new Rectangle(120, 100, 10, 10),
    new Rectangle(130, 120, 60, 40),
    new Rectangle(500, 400, 10, 10),
};
Rectangle query = rects[0];

FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
index.addRectList(rects);
Console.WriteLine("FastFilterRectByDistance:    " + string.Join(" ", index.getNeighbourList(query, 30, 30)));
index.removeRect(rects[1]);
Console.WriteLine("  after removeRect:          " + string.Join(" ", index.getNeighbourList(query, 30, 30)));

FastFilterRectByDistanceNew indexNew = new FastFilterRectByDistanceNew(1000, 800);
indexNew.addRectList(rects);
Console.WriteLine("FastFilterRectByDistanceNew: " + string.Join(" ", indexNew.getNeighbourList(query, 30, 30)));
indexNew.removeRect(rects[1]);
Console.WriteLine("  after removeRect:          " + string.Join(" ", indexNew.getNeighbourList(query, 30, 30)));
