/*
 * Names used as keys when calling Pathfinder.GetPath for the special-application path and its
 * location.
 */
namespace WELTADOR.Common
{
    /// <summary>
    /// Kennungen für Pathfinder.GetPath.
    /// </summary>
    public static class GlobalConstants
    {
        public const string DEFAULTPATH_SPECIAL_APPLICATION = "SpecialApplication";
        public const string LOCATIONID_SPECIAL_APPLICATION = "Default";
    }
}
