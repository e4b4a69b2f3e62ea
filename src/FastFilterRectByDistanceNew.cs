/*
 * Indexes rectangles in a 200 by 200 grid of lists scaled to an image, filing each rectangle in
 * every cell its area covers. transToRectInMatrix turns a pixel rectangle into an inclusive block
 * of cells. addRect fills that block and removeRect scans the same block to undo it.
 * getNeighbourList widens a query rectangle's cell block by a pixel range on every side and
 * collects the lists of the cells that fall inside the grid.
 */
using System.Collections.Generic;
using System.Drawing;
using Rect;

namespace DllFastFilterRectByDistance
{
    /// <summary>
    /// 根据指定区域大小来筛选邻近矩阵的矩阵
    /// </summary>
    public class FastFilterRectByDistanceNew
    {
        private int imageWidth;
        private int imageHeight;
        private float rateX;
        private float rateY;
        private int matrixWidth = 200;
        private int matrixHeight = 200;
        /// <summary>
        /// Flat grid where cell (column, row) sits at index row * matrixWidth + column.
        /// </summary>
        public List<List<Rectangle>> matrix = null;
        public FastFilterRectByDistanceNew(int width , int height)
        {
            matrix = new List<List<Rectangle>>();
            this.imageWidth = width;
            imageHeight = height;
            rateX = (float)matrixWidth / (float)width;
            rateY = (float)matrixHeight / (float)height;
            initMatrix();
        }
        private void initMatrix()
        {
            for (int i = 0; i < matrixWidth*matrixHeight+1; i++)
            {
                matrix.Add(new List<Rectangle>() );
            }    
        }
        /// <summary>
        /// Must visit the same cells that addRect filled, since one rectangle is stored in each of
        /// them; in every cell, all entries of equal position and size are deleted.
        /// </summary>
        public void removeRect(Rectangle rect)
        {
            Rectangle rectInMatrix = transToRectInMatrix(rect);
            for (int jj = rectInMatrix.X; jj <= rectInMatrix.X + rectInMatrix.Width; jj++)
            {
                for (int ii = rectInMatrix.Y; ii <= rectInMatrix.Y + rectInMatrix.Height; ii++)
                {
                    int index = ii * matrixWidth + jj;
                    List<Rectangle> lst = matrix[index];
                    for (int i = 0; i < lst.Count; i++)
                    {
                        Rectangle ri = lst[i];
                        if (rect.X == ri.X && rect.Y == ri.Y && rect.Width == ri.Width && rect.Height == ri.Height)
                        {
                            lst.Remove(ri);
                            // Step back after a removal so that the element shifted into slot i is
                            // still checked.
                            i--;
                        }
                    }
                }
            }
          
        }

        /// <summary>
        /// Builds the cell block from the top-left and bottom-right corners; Width and Height hold
        /// end minus start, and callers loop inclusively so the end cell is reached. With a
        /// 1000-pixel-wide image, x 400 and width 100 give columns 80 to 100, which is 21 columns.
        /// </summary>
        private Rectangle transToRectInMatrix(Rectangle rect)
        {
            Point beginPoint = getMatrixPos(rect.X, rect.Y);
            Point endPoint = getMatrixPos(rect.X+rect.Width, rect.Y+rect.Height);
            return new Rectangle(beginPoint.X, beginPoint.Y, endPoint.X - beginPoint.X, endPoint.Y - beginPoint.Y);
        }

        /// <summary>
        /// The same rectangle value goes into every cell of its block, so a rectangle spanning 21
        /// by 21 cells is stored 441 times.
        /// </summary>
        public void addRect(Rectangle rect)
        {
            Rectangle rectInMatrix = transToRectInMatrix(rect);
            for (int jj = rectInMatrix.X; jj <= rectInMatrix.X+rectInMatrix.Width; jj++)
            {
                for (int ii = rectInMatrix.Y; ii <= rectInMatrix.Y+rectInMatrix.Height; ii++)
                {
                    int index = ii * matrixWidth + jj;
                    List<Rectangle> lst = matrix[index];
                
                    lst.Add(rect);
                }
            }
            
          
        }
        /// <summary>
        /// 得到邻近的列表
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="rangeWidth"></param>
        /// <param name="rangeHeight"></param>
        /// <returns></returns>
        public List<Rectangle> getNeighbourList(Rectangle rect , float rangeWidth , float rangeHeight)
        {
            List<Rectangle> lst = new List<Rectangle>();

            // The scan starts from the rectangle's own block: matrixx minus half the width equals
            // matrixRect.X.
            Rectangle matrixRect = getMatrixRect(rect);
            int matrixx = matrixRect.X + matrixRect.Width / 2;
            int matrixy = matrixRect.Y + matrixRect.Height / 2;

            // Pixel ranges become cell margins added on each side; at rate 0.2 a range of 50 adds
            // 10, so the block 80..100 is scanned as 70..110.
            int widthMatrix = (int)(rangeWidth * rateX);
            int heightMatrix = (int)(rangeHeight * rateY);

            // The upper bound adds the larger half of the span, so an odd span still reaches its
            // last cell.
            for(int jj = matrixx-matrixRect.Width/2 - widthMatrix ; jj <= matrixx+matrixRect.Width-matrixRect.Width/2+widthMatrix ; jj++)
            {
                for (int ii = matrixy-matrixRect.Height/2- heightMatrix; ii <=matrixy+matrixRect.Height-matrixRect.Height/2+heightMatrix; ii++)
                {
                    // Cells past the grid edge are skipped rather than clamped, so a window that
                    // overhangs the edge simply reads fewer cells.
                    if (!(jj >= 0 && ii >= 0 && jj < matrixWidth && ii < matrixHeight))
                        continue;
                    int newJJ = jj;
                    int newII = ii;

                    // 根据第几列和第几行抽取数据
                    List<Rectangle> matrixLst = matrix[newJJ + newII * matrixWidth];

                    // A rectangle that spans several scanned cells is met once per cell; lst is
                    // replaced by whatever addRange returns.
                    lst = RectAssembly.addRange(lst, matrixLst);

                }
            }

            return lst;
        }

        public void addRectList(List<Rectangle> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                Rectangle rect = list[i];
                addRect(rect);
            }
        }

        /// <summary>
        /// Only the upper side is clamped, to index 199, so a corner exactly on the image's right
        /// or bottom edge (x equal to the width gives 200) stays in the last cell; negative
        /// coordinates are not clamped.
        /// </summary>
        private Point getMatrixPos(int x, int y)
        {
            int xIndex = (int)(x * rateX);
            int yIndex = (int)(y * rateY);
            if (xIndex > matrixWidth - 1) xIndex = matrixWidth - 1;
            if (yIndex > matrixHeight - 1) yIndex = matrixHeight - 1;
            Point pt = new Point(xIndex, yIndex);
            return pt;
        }

        /// <summary>
        /// Computes the same cell block as transToRectInMatrix, for use on the query path.
        /// </summary>
        private Rectangle getMatrixRect(Rectangle rect)
        {
            int x2 = rect.X;
            int y2 = rect.Y;
            int boxWidth = rect.X + rect.Width;
            int boxHeight = rect.Y + rect.Height;

            Point ptx = getMatrixPos(x2, y2);
            Point pty = getMatrixPos(boxWidth, boxHeight);
            int widthx = pty.X - ptx.X;
            int heighty = pty.Y - ptx.Y;
            return new Rectangle(ptx.X, ptx.Y, widthx, heighty);
        }
    }
}
