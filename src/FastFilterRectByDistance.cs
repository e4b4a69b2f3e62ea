/*
 * Buckets rectangles into a fixed 200 by 200 grid laid over an image, so that rectangles near a
 * given one can be found without scanning them all. The constructor sets the pixel-to-cell scale.
 * addRect and addRectList file each rectangle under the cell that holds its top-left corner, and
 * removeRect deletes it from that same cell. getNeighbourList gathers the contents of a block of
 * cells around a query rectangle's centre.
 */
using System.Collections.Generic;
using System.Drawing;
using Rect;

namespace DllFastFilterRectByDistance
{
    /// <summary>
    /// 根据指定区域大小来筛选邻近矩阵的矩阵
    /// </summary>
    public class FastFilterRectByDistance
    {
        private int imageWidth;
        private int imageHeight;
        /// <summary>
        /// Cells per pixel on each axis, set once in the constructor; a 1000-pixel-wide image gives
        /// 200 / 1000 = 0.2, so x = 537 falls in column 107.
        /// </summary>
        private float rateX;
        private float rateY;
        private int matrixWidth = 200;
        private int matrixHeight = 200;
        /// <summary>
        /// Flat grid where cell (column, row) sits at index row * matrixWidth + column; the
        /// constructor fills it with matrixWidth * matrixHeight + 1 empty lists.
        /// </summary>
        public List<List<Rectangle>> matrix = null;
        public FastFilterRectByDistance(int width , int height)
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
        /// Looks only in the cell of the rectangle's top-left corner, which is where addRect put
        /// it, and deletes every entry there with the same position and size.
        /// </summary>
        public void removeRect(Rectangle rect)
        {
            Point pos = getMatrixPos(rect.X , rect.Y);
            int index = pos.Y * matrixWidth + pos.X;
            List<Rectangle> lst = matrix[index];
            for (int i = 0; i < lst.Count; i++)
            {
                Rectangle ri = lst[i];
                if (rect.X == ri.X && rect.Y == ri.Y && rect.Width == ri.Width && rect.Height == ri.Height)
                {
                    lst.Remove(ri);
                    // Step back after a removal so that the element shifted into slot i is still
                    // checked.
                    i--;
                }
            }
        }

        /// <summary>
        /// Only the top-left corner picks the cell, so even a large rectangle is stored once, and a
        /// query finds it only when its window reaches that corner's cell.
        /// </summary>
        public void addRect(Rectangle rect)
        {
            Point pos = getMatrixPos(rect.X, rect.Y);
            int index = pos.Y * matrixWidth + pos.X;
            List<Rectangle> lst = matrix[index];
            lst.Add(rect);
          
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

            // The query works from the rectangle's centre in cells; on a 1000 by 1000 image, rect
            // (400, 400, 100, 100) has centre 450, which is cell 90.
            int centrex = rect.X + rect.Width / 2;
            int centrey = rect.Y + rect.Height / 2;
            centrex = (int)(centrex * rateX);
            centrey = (int)(centrey * rateY);

            // Pixel ranges become half-spans in cells: a range of 50 at rate 0.2 gives 10, so
            // columns and rows 80 to 100 are scanned.
            int widthMatrix = (int)(rangeWidth * rateX);
            int heightMatrix = (int)(rangeHeight * rateY);

            for(int jj = centrex - widthMatrix ; jj <= centrex+widthMatrix ; jj++)
            {
                for (int ii = centrey - heightMatrix; ii <= centrey + heightMatrix; ii++)
                {
                    int newJJ = jj;
                    int newII = ii;
                    getIIJJ(ref newJJ, ref newII);
                    // Out-of-range cells are clamped onto edge cells, so an edge cell may be read
                    // several times; addRange keeps each of its rectangles once.
                    List<Rectangle> matrixLst = matrix[newJJ + newII * matrixWidth];

                    RectAssembly.addRange(lst, matrixLst);
                }
            }

            return lst;
        }

        /// <summary>
        /// Clamps a column and a row into 0..199, so window cells outside the grid read the nearest
        /// edge cell instead.
        /// </summary>
        private void getIIJJ(ref int ii , ref int jj)
        {
            if (ii < 0) ii = 0;
            if (ii > matrixWidth - 1) ii = matrixWidth - 1;
            if (jj < 0) jj = 0;
            if (jj > matrixHeight - 1) jj = matrixHeight - 1;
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
        /// Truncates the scaled coordinate toward zero; unlike getIIJJ it does not clamp, so the
        /// point is expected to lie within the image size given to the constructor.
        /// </summary>
        private Point getMatrixPos(int x, int y)
        {
            int xIndex = (int)(x * rateX);
            int yIndex = (int)(y * rateY);
            Point pt = new Point(xIndex, yIndex);
            return pt;
        }
    }
}
