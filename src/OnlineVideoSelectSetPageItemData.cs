/// <summary>
/// Zero-based, inclusive episode range for one page tab; StartIndex is greater than EndIndex for
/// descending order, and DataIndex is the tab's position in the list.
/// </summary>
public class OnlineVideoSelectSetPageItemData
{
    public int DataIndex;

    public OnlineVideoSelectSetPageItemData(int startIndex, int endIndex, int index)
    {
        StartIndex = startIndex;
        EndIndex = endIndex;
        DataIndex = index;
    }

    public int StartIndex { get; private set; }

    public int EndIndex { get; private set; }
}
