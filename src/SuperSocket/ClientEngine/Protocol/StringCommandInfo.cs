/*
 * Command info with a text payload and a parameter array. GetFirstParam returns an empty string
 * when there are no parameters, while the indexer reads Parameters directly and so throws for an
 * index outside the array.
 */
using SuperSocket.ClientEngine.Protocol;

namespace SuperSocket.ClientEngine.Protocol
{
    public class StringCommandInfo : CommandInfo<string>
    {
        public StringCommandInfo(string key, string data, string[] parameters)
            : base(key, data)
        {
            Parameters = parameters;
        }

        public string[] Parameters { get; private set; }

        public string GetFirstParam()
        {
            if (Parameters.Length > 0)
                return Parameters[0];

            return string.Empty;
        }

        public string this[int index]
        {
            get
            {
                return Parameters[index];
            }
        }
    }
}
