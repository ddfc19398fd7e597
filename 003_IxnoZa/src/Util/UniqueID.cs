namespace IxnoZa.Util
{
    /// <summary>
    /// Represents a thread-safe sequential ID generator.
    /// </summary>
    public class UniqueID
    {
        /// <summary>
        /// Every read and write of id goes through lockHandle; volatile adds nothing the lock
        /// doesn't already give.
        /// </summary>
        private volatile int id;

        public UniqueID()
            : this(0)
        {
        }

        private object lockHandle = new object();

        public UniqueID(int initialValue)
        {
            this.id = initialValue;
        }

        /// <summary>
        /// Returns the last ID created.
        /// </summary>
        /// <returns></returns>
        public int Get()
        {
            int result;
            lock (this.lockHandle)
	        {
                result = this.id;
	        }
            return result;
        }

        /// <summary>
        ///  Increases the ID by 1 and returns it.
        /// </summary>
        /// <returns>The new id.</returns>
        public int Increase()
        {
            return this.Increase(1);
        }

        /// <summary>
        /// Increases the ID by the <paramref name="increaseValue"/> and returns it.
        /// </summary>
        /// <param name="increaseValue"></param>
        /// <returns></returns>
        public int Increase(int increaseValue)
        {
            int res;

            lock (this.lockHandle)
            {
                // Wraps instead of overflowing: from int.MaxValue - 1, an increase of 5 restarts
                // at 0 and returns 5. The check assumes a non-negative increase.
                if ((int.MaxValue - increaseValue) < this.id)
                {
                    this.id = 0;
                }
                this.id += increaseValue;
                res = this.id;
            }

            return res;
        }

        /// <summary>
        /// Resets the ID to zero.
        /// </summary>
        /// <returns>The previous ID.</returns>
        public int Reset()
        {
            return this.Reset(0);
        }

        /// <summary>
        /// Resets the ID to the <paramref name="resetValue"/>.
        /// </summary>
        /// <param name="resetValue"></param>
        /// <returns>The previous ID.</returns>
        public int Reset(int resetValue)
        {
            int res;

            lock (this.lockHandle)
            {
                res = this.id;
                // The swap is done under the lock so no Increase can slip in between reading the
                // old value and writing the new one.
                this.id = resetValue;
            }

            return res;
        }
    }
}
