namespace com.ZF.ParkingApp.Mobile.Entities
{
    /// <summary>An action sheet choice: its caption and the value it stands for.</summary>
    public class ActionSheetItem
    {
        public ActionSheetItem(string caption, object tag)
        {
            Caption = caption;
            Tag = tag;
        }

        public string Caption { get; set; }
        public object Tag { get; set; }
    }
}
