/*
 * An immutable pair whose two items are set once in the constructor.
 */
namespace Game.Scripts.Utils
{
    public class GGTuple<T1, T2>
    {
        public GGTuple(T1 item1, T2 item2)
        {
            Item1 = item1;
            Item2 = item2;
        }

        public T1 Item1 { get; }
        public T2 Item2 { get; }
    }
}
