// Stand-in for java.lang.StringBuffer: the chained appends of string concatenation, over .NET's StringBuilder.
namespace java.lang
{
    public class StringBuffer : Object
    {
        private readonly System.Text.StringBuilder builder = new System.Text.StringBuilder();

        public StringBuffer append(string str)
        {
            builder.Append(str);
            return this;
        }

        public StringBuffer append(int i)
        {
            builder.Append(i.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return this;
        }

        public string toString() => builder.ToString();
    }
}
