/*
 * Turns a delegate into a command, so a handler can be registered without a class of its own. The
 * name is fixed at construction and never changes afterwards. ExecuteCommand passes the session
 * and the command info straight to the stored delegate and adds no logic of its own.
 */
namespace SuperSocket.ClientEngine.Protocol
{
    class DelegateCommand<TClientSession, TCommandInfo> : ICommand, ICommand<TClientSession, TCommandInfo>
        where TClientSession : IClientSession
        where TCommandInfo : ICommandInfo
    {
        private CommandDelegate<TClientSession, TCommandInfo> m_Execution;

        public DelegateCommand(string name, CommandDelegate<TClientSession, TCommandInfo> execution)
        {
            Name = name;
            m_Execution = execution;
        }

        #region ICommand<TClientSession,TCommandInfo> Members

        public void ExecuteCommand(TClientSession session, TCommandInfo commandInfo)
        {
            m_Execution(session, commandInfo);
        }


        #endregion

        #region ICommand Members


        public string Name
        {
            get;
            private set;
        }

        #endregion

    }
}
