namespace Restore
{
    /// <summary>
    /// A combo box entry: shows its text and carries a value.
    /// </summary>
    public class itemData
    {
        private readonly string _text;
        public object _itemData;

        public itemData(string text, object value)
        {
            _text = text;
            _itemData = value;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
