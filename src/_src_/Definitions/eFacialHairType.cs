/*
 * Facial hair styles with None at zero, seven styles valued one to seven, and Count 8.
 */
namespace Game
{
    public enum eFacialHairType
    {
        None            = 0,
        Shadow          ,
        Moustache       ,
        FullGoatee      ,
        ThinBeard       ,
        ThickBeard      ,
        BeardOnlyGoatee ,
        ChinstrapBeard  ,
        Count

    }
}
