/*
 * Ten floors numbered from 1, so Floor0 is 1 and Floor9 is 10.
 */
namespace Registration_System_class
{
    public enum FloorNumber
    {
        Floor0=1,
        Floor1,
        Floor2,
        Floor3,
        Floor4,
        Floor5,
        Floor6,
        Floor7,
        Floor8,
        Floor9
    }
}
