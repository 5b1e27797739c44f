/// <summary>
/// Board contract for writing and reading one text value.
/// </summary>
interface IBoard{
    void SetText(string str);
    string GetText();
}
