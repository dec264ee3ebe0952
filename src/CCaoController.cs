using ORiN2.interop.CAO;

namespace ORiN2.ManagedCAO
{
    public partial class CCaoController
    {
        /// <summary>
        /// コントローラから送られたメッセージを受け取るイベント
        /// The first handler hooks OnOnMessage to the raw controller's event, and removing the last
        /// one unhooks it, so a controller with no handler raises nothing.
        /// </summary>
        public event OnMesssageEventHandler OnMessage
        {
            add
            {
                if (_onMessageHandlerAttachedCount == 0)
                {
                    _rawCaoController.OnMessage += OnOnMessage;
                }
                _internalOnMessageEvent += value;
                _onMessageHandlerAttachedCount++;
            }
            remove
            {
                OnMesssageEventHandler before = _internalOnMessageEvent;
                _internalOnMessageEvent -= value;
                // A handler that was not attached changes nothing and is not counted.
                if (_internalOnMessageEvent != before && --_onMessageHandlerAttachedCount == 0)
                {
                    _rawCaoController.OnMessage -= OnOnMessage;
                }
            }
        }
    }
}
