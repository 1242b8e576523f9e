// Stand-in for java.lang.Boolean: the boxed boolean that annotation values arrive as.
namespace java.lang
{
    public sealed class Boolean : Object
    {
        private readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        public bool booleanValue()
        {
            return value;
        }

        public override string ToString()
        {
            return value ? "true" : "false";
        }
    }
}
