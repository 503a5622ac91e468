/*
 * Pairs a left and a right value of one type; neither field can be reassigned after construction.
 */
namespace Model
{
    public class DataPair<TData>
    {
        public readonly TData Left;
        public readonly TData Right;

        public DataPair(TData left, TData right)
        {
            Left = left;
            Right = right;
        }
    }
}
