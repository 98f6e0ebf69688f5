/*
 * Pairs a name with a list of elements and sums their lengths, counting each element's data length
 * when it has data and its Size otherwise.
 */
namespace NamedItems
{
    internal class ItemGroup
    {
        public string Name;
        /// <summary>
        /// Holds untyped objects, but TotalLength casts each to Element, so any other item throws
        /// InvalidCastException.
        /// </summary>
        public System.Collections.ArrayList Items;

        public ItemGroup(string name)
        {
            Items = new System.Collections.ArrayList();
            Name = name;
        }

        static ItemGroup()
        {
        }

        [System.Runtime.CompilerServices.SpecialName]
        public int TotalLength()
        {
            // An empty Items list yields 0.
            int total = 0;
            foreach (Element element in Items)
            {
                if (element.GetData() == null)
                {
                    total += element.Size;
                }
                else
                {
                    total += element.GetData().Length;
                }
            }

            return total;
        }
    }
}
