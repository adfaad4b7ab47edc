namespace Obroto.Helpers
{
    /// <summary>
    /// Base of stored items (Obroto.Models.Item).
    /// </summary>
    public class BaseDataObject : ObservableObject
    {
        string id = string.Empty;
        public string Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }
    }
}
