/*
 * Hands out a single StackableService, made on the first call and shared by every caller after it.
 */
namespace BrataRen.CityMerge
{
    public static class CityMergeServices
    {
        private static StackableService _stackableService;

        public static StackableService GetStackableService()
        {
            return _stackableService ?? (_stackableService = new StackableService());
        }
    }
}
