/*
 * Checks both grid indexes over a 1000 by 800 image: rectangles go in singly or by list, and
 * getNeighbourList must return exactly the expected rectangles, in the given order, for a query
 * and a margin. Each test builds its own index, so no state passes between tests. The shared
 * rectangles are static readonly Rectangle values, which are structs and are copied on use. The
 * removal tests expect every copy to go, an absent rectangle to be ignored, and, in the New class,
 * a rectangle to leave every cell it spans.
 */
using System.Collections.Generic;
using System.Drawing;
using DllFastFilterRectByDistance;
using Xunit;

namespace DllFastFilterRectByDistance.Tests
{
    // A 1000 by 800 image gives cells of 5 by 4 pixels.
    public class FastFilterRectByDistanceTests
    {
        private static readonly Rectangle query = new Rectangle(100, 100, 10, 10);
        /// <summary>
        /// Starts 10 pixels right of query's right edge on the same rows, so a margin of 10 is
        /// enough to reach it.
        /// </summary>
        private static readonly Rectangle near = new Rectangle(120, 100, 10, 10);
        private static readonly Rectangle far = new Rectangle(500, 400, 10, 10);
        // Spans cells 20..40 by 25..45 in the New class.
        private static readonly Rectangle big = new Rectangle(100, 100, 100, 80);
        // Sits in cell 21, 26 only.
        private static readonly Rectangle inside = new Rectangle(105, 104, 2, 2);

        [Fact]
        public void getNeighbourListFindsCornersAroundTheCentre()
        {
            FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
            index.addRectList(new List<Rectangle> { query, far });
            index.addRect(near);

            // The query rectangle is indexed too, so it comes back as its own neighbour, ahead of
            // near.
            Assert.Equal(new List<Rectangle> { query, near }, index.getNeighbourList(query, 30, 30));
        }

        [Fact]
        public void removeRectDropsTheRectangle()
        {
            FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
            index.addRectList(new List<Rectangle> { query, near });
            index.removeRect(query);

            Assert.Equal(new List<Rectangle> { near }, index.getNeighbourList(query, 30, 30));
        }

        [Fact]
        public void newGetNeighbourListFindsSpannedCellsPlusMarginEachOnce()
        {
            FastFilterRectByDistanceNew index = new FastFilterRectByDistanceNew(1000, 800);
            index.addRectList(new List<Rectangle> { big, far });
            index.addRect(near);
            index.addRect(inside);

            // With no margin, only rectangles sharing a cell with query count, so near stays out.
            Assert.Equal(new List<Rectangle> { big, inside }, index.getNeighbourList(query, 0, 0));
            // Near was added before inside, yet the expected list puts inside first, so the order
            // checked is not insertion order.
            Assert.Equal(new List<Rectangle> { big, inside, near }, index.getNeighbourList(query, 10, 10));
            // Spans cells 20..21 by 25..26, an odd number of cell steps each way.
            Assert.Equal(new List<Rectangle> { big, inside }, index.getNeighbourList(new Rectangle(100, 100, 7, 6), 0, 0));
        }

        [Fact]
        public void newRemoveRectDropsItFromEverySpannedCell()
        {
            FastFilterRectByDistanceNew index = new FastFilterRectByDistanceNew(1000, 800);
            index.addRectList(new List<Rectangle> { big, near });
            index.removeRect(big);

            // Near at x 120 to 130 lies inside big's span, so it must survive the removal of big.
            Assert.Equal(new List<Rectangle> { near }, index.getNeighbourList(big, 0, 0));
        }

        [Fact]
        public void rangePastTheGridEdgeReturnsTheEdgeRectangleOnce()
        {
            Rectangle corner = new Rectangle(0, 0, 10, 10);
            FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
            index.addRect(corner);
            FastFilterRectByDistanceNew indexNew = new FastFilterRectByDistanceNew(1000, 800);
            indexNew.addRect(corner);

            // A margin of 50 around a rectangle at the origin runs past the grid's top and left
            // edges.
            Assert.Equal(new List<Rectangle> { corner }, index.getNeighbourList(corner, 50, 50));
            Assert.Equal(new List<Rectangle> { corner }, indexNew.getNeighbourList(corner, 50, 50));
        }

        [Fact]
        public void removeRectOfARectangleNeverAddedChangesNothing()
        {
            // Rectangle equality compares position and size, so this rectangle at query's position
            // does not match query.
            Rectangle other = new Rectangle(100, 100, 20, 20);
            FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
            index.addRect(query);
            index.removeRect(other);
            FastFilterRectByDistanceNew indexNew = new FastFilterRectByDistanceNew(1000, 800);
            indexNew.addRect(query);
            indexNew.removeRect(other);

            Assert.Equal(new List<Rectangle> { query }, index.getNeighbourList(query, 30, 30));
            Assert.Equal(new List<Rectangle> { query }, indexNew.getNeighbourList(query, 30, 30));
        }

        [Fact]
        public void removeRectDropsEveryCopyOfARectangleAddedTwice()
        {
            FastFilterRectByDistance index = new FastFilterRectByDistance(1000, 800);
            // The list holds query twice, yet one removeRect call must empty the index.
            index.addRectList(new List<Rectangle> { query, query });
            index.removeRect(query);
            FastFilterRectByDistanceNew indexNew = new FastFilterRectByDistanceNew(1000, 800);
            indexNew.addRect(query);
            indexNew.addRect(query);
            indexNew.removeRect(query);

            Assert.Empty(index.getNeighbourList(query, 30, 30));
            Assert.Empty(indexNew.getNeighbourList(query, 30, 30));
        }
    }
}
