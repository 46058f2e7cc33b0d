namespace BrataRen.CityMerge
{
    // The shop walks these as 0 to 5, so there are exactly six.
    public enum BuildingType
    {
        House,
        Shop,
        Farm,
        Factory,
        Office,
        Landmark
    }
}
