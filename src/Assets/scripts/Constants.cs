/// <summary>
/// Shared numeric ids; BuildingType gives the wind turbine the building type id 0.
/// </summary>
public static class Constants
{
    public static class BuildingType
    {
        public const int WIND_TURBINE = 0;
    }
}
