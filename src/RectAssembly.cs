using System.Collections.Generic;
using System.Drawing;

namespace Rect
{
    /// <summary>
    /// 合并矩形列表
    /// </summary>
    public class RectAssembly
    {
        /// <summary>
        /// Adds to lst each rectangle of other that lst does not hold yet, and returns lst itself.
        /// </summary>
        public static List<Rectangle> addRange(List<Rectangle> lst, List<Rectangle> other)
        {
            for (int i = 0; i < other.Count; i++)
            {
                Rectangle rect = other[i];
                if (!lst.Contains(rect))
                {
                    lst.Add(rect);
                }
            }
            return lst;
        }
    }
}
