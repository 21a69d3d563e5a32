using System;
using System.Collections;

namespace CYLAVIO.Models.ArcShapeFile
{
    //Class for Parts
    public class Parts : CollectionBase
    {
        //Default Parts Constructor
        public Parts()
        {
        }

        //Adding part at particular index
        internal void InsertPart(int partIndex)
        {
            Part Val = null;

            Val = new Part();

            Singletons.ShapePartIndexSetter.Invoke(Val, partIndex);

            // The part goes to the end of the list whatever partIndex is, so list position follows
            // call order, not partIndex.
            this.InnerList.Add(Val);
        }

        //Item Property of THIS Index
        public Part this[int Index]
        {
            get
            {
                // Throws ArgumentOutOfRangeException for an index outside the list.
                return ((Part)(this.InnerList[Index]));
            }
        }
    }
}
