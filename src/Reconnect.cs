/*
 * Base for a component that, once StartReconnect runs, checks every three seconds whether the
 * subclass reports the connection back. On success it destroys itself. Otherwise it calls
 * reconnectOneTimeHandler for another try until the waited time reaches the timeout, and then
 * calls reconnectOverHandler.
 */
using System;
using System.Collections;
using UnityEngine;

namespace com.ralroria.socialpoker
{
    /// <summary>
    /// Every few seconds until the timeout: stops when reconnected, else asks for one more try;
    /// at the timeout it reports the reconnect over.
    /// </summary>
    public abstract class Reconnect : MonoBehaviour
    {
        private const int interval = 3;

        public Action reconnectOneTimeHandler;
        public Action reconnectOverHandler;
        private int timeout;
        /// <summary>
        /// Keeps a second StartReconnect from starting another coroutine; nothing here resets it,
        /// so each component runs one reconnect at most.
        /// </summary>
        private bool isReconnecting;

        public void SetTimeout(int seconds)
        {
            timeout = seconds;
        }

        public void StartReconnect()
        {
            if (!isReconnecting)
            {
                isReconnecting = true;
                StartCoroutine(Reconnecting());
            }
        }

        protected abstract bool IsReconnected();

        private IEnumerator Reconnecting()
        {
            int waited = 0;
            while (true)
            {
                yield return new WaitForSeconds(interval);
                waited += interval;
                if (IsReconnected())
                {
                    Destroy(this);
                    yield break;
                }
                // With a timeout of 10, checks run at 3, 6, 9 and 12 seconds: three tries, then
                // the over handler. A timeout of 0 ends after the first check.
                if (waited >= timeout)
                {
                    break;
                }
                if (reconnectOneTimeHandler != null)
                {
                    reconnectOneTimeHandler();
                }
            }
            if (reconnectOverHandler != null)
            {
                reconnectOverHandler();
            }
        }
    }
}
