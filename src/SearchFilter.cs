/// <summary>
/// An immutable pair of a numeric id and display text, both set only through the constructor.
/// </summary>
public class SearchFilter
{
    public SearchFilter(int id, string text)
    {
        this.Id = id;
        this.Text = text;
    }

    public int Id
    {
        get;
        private set;
    }

    public string Text
    {
        get;
        private set;
    }
}
