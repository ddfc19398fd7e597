/*
 * Holds a list of book updates and a cursor into it. MoveToBegin puts the cursor on the last entry
 * of the leading run whose create times are not later than the first entry's time.
 */
using System.Collections.Generic;

namespace LorraLin.Interface.Core.Feeding.Book
{
    public class BookSnapshot
    {
        private System.Collections.Generic.List<UiOffer> _bookUpdatesByCreateTime;
        /// <summary>
        /// Stays -1 until MoveToBegin assigns it.
        /// </summary>
        private int _index = -1;

        public void MoveToBegin()
        {
            if (_bookUpdatesByCreateTime.Count == 0)
            {
                _index = 1;
                return;
            }

            var idx = 0;
            var lastTime = _bookUpdatesByCreateTime[idx].CreateTime;


            // The first entry's time stays fixed. For times [5,5,7] the loop stops at idx 1, so
            // _index is 1. If all times are equal it ends at Count-1.
            for (; idx + 1 < _bookUpdatesByCreateTime.Count; idx++)
            {
                var offer = _bookUpdatesByCreateTime[idx];
                var nextTime = _bookUpdatesByCreateTime[idx + 1].CreateTime;
                if (nextTime > lastTime)
                {
                    break;
                }
            }

            _index = idx;
        }

        public void MoveToEnd()
        {

        }
    }
}
