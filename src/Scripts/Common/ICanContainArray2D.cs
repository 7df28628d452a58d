/// <summary>
/// Reading takes an index while writing takes only the array.
/// </summary>
public interface ICanContainArray2D<ArrayT>
{
    ArrayT GetSerializableArray2D(int aIndex);
    void SetSerializableArray2D(ArrayT aArray);
}
