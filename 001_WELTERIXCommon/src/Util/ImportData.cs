/*
 * Holds the state of one import job over items of type T: the source path, a total and an imported
 * count, a finished flag, an object id, a culture string, the item list and an untyped parameter
 * list. The class only stores values, and Clear resets them so one instance can be reused for
 * another import.
 */
using System;
using System.Collections.Generic;

namespace WELTERIX.Common.Util
{
    public class ImportData<T>
    {
        private string filePath;
        private int numImportedItems;
        private bool finished = false;
        private int objectId;
        private string excelCulture;
        private int numItems;

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public int NumImportedItems
        {
            get { return numImportedItems; }
            set { numImportedItems = value; }
        }

        public bool Finished
        {
            get { return finished; }
            set { finished = value; }
        }

        public int ObjectId
        {
            get { return objectId; }
            set { objectId = value; }
        }

        public string ExcelCulture
        {
            get { return excelCulture; }
            set { excelCulture = value; }
        }

        public int NumItems
        {
            get { return numItems; }
            set { numItems = value; }
        }

        private IList<T> items;
        private List<Object> parameters;

        public IList<T> Items
        {
            get { return items; }
            set { items = value; }
        }

        public List<Object> Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }

        public ImportData(string filePath)
        {
            this.filePath = filePath;
            this.finished = false;
        }

        public ImportData()
        {
            this.finished = false;
        }

        /// <summary>
        /// Any existing item and parameter lists are emptied in place rather than replaced, so
        /// other code holding those same list references sees them empty too; lists that are null
        /// stay null.
        /// </summary>
        public void Clear()
        {
            this.filePath = string.Empty;
            this.finished = false;
            if (this.items != null)
                this.items.Clear();
            this.numImportedItems = 0;
            this.numItems = 0;
            // Clear leaves objectId at Int32.MinValue, which differs from the 0 a newly built
            // instance starts with.
            this.objectId = Int32.MinValue;
            if (this.Parameters != null)
                this.parameters.Clear();
        }
    }
}
