/*
 * Names the two kinds of company the model tells apart: Grower and Breeder.
 */
namespace Jalvifen.Model
{
    public enum CompanyType
    {
        Grower,
        Breeder
    }
}
