/*
 * Holds a hash string alongside its value, both set through the constructor.
 */
namespace Engine.MultiThreading.Common
{
    public class HashAndValue
    {
        public string Hash = string.Empty;
        public string Value = string.Empty;

        public HashAndValue(string hash, string value)
        {
            this.Hash = hash;
            this.Value = value;
        }
    }
}
