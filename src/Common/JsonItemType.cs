/*
 * Kinds of JSON value, numbered zero to five, one per JSON type.
 */
namespace Common
{
    public enum JsonItemType
    {
        String = 0,
        Numeric = 1,
        Bool = 2,
        Object = 3,
        Array = 4,
        Null = 5,
    }
}
