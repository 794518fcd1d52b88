/// <summary>
/// One variable of a message: its text replaces a "#N" body line of the template.
/// </summary>
[System.Serializable]
public class ZmiennaListy
{
    public string Text;
}
