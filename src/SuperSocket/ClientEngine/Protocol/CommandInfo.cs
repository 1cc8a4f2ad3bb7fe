/*
 * Base for command infos: the key and payload are fixed at construction and exposed read-only
 * through both the typed and untyped command info interfaces.
 */
namespace SuperSocket.ClientEngine.Protocol
{
    public abstract class CommandInfo<TCommandData> : ICommandInfo, ICommandInfo<TCommandData>
    {
        public CommandInfo(string key, TCommandData data)
        {
            Key = key;
            Data = data;
        }

        public TCommandData Data { get; private set; }

        public string Key { get; private set; }
    }
}
