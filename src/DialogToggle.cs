/// <summary>
/// Opens or closes the dialog through Page's Open and Close, with a close-button handler that
/// passes false.
/// </summary>
public class DialogToggle : Page {
    
    public void Toggle(bool isActive) {
        if (isActive)
        {
            Open();
        }
        else {
            Close();
        }
    }

    public void OnClickCloseButton()
    {
        Toggle(false);
    }
}
