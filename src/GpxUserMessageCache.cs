using System.Collections.Generic;

namespace Gpx
{
    /// <summary>
    /// Holds at most the cache size of messages. When the limit is passed, the oldest are dropped
    /// first. Reading the messages empties the cache.
    /// </summary>
    public class GpxUserMessageCache
    {
        //* Public API *//
        public int CacheSize
        {
            set 
            {
                // Values below 1 are raised to 1, so the cache always keeps at least the newest
                // message.
                if (value < 1)
                {
                    _cacheSize = 1;
                }
                else
                {
                    _cacheSize = value;
                }

                // Lowering the size trims existing messages at once, oldest first.
                cleanCache();
            }
        }

        public void addMessage(GpxUserMessage message)
        {
            // Null messages are ignored.
            if (message != null)
            {
                _messages.Add(message);
                cleanCache();
            }
        }

        public List<GpxUserMessage> getMessages()
        {
            // Hands the caller the current list and starts a new one, so later additions never
            // appear in the returned list.
            List<GpxUserMessage> retVal = _messages;
            _messages = new List<GpxUserMessage>(_cacheSize); // clear the cache.
            return retVal;        
        }

        // Constructors
        public GpxUserMessageCache()
        {
            _messages = new List<GpxUserMessage>(_cacheSize);
        }

        public GpxUserMessageCache(int cacheSize)
        {
            // The setter runs before _messages exists. cleanCache's null check covers this case.
            this.CacheSize = cacheSize;
            _messages = new List<GpxUserMessage>(_cacheSize);
        }

        //*** Private Implementation Details ***//
        private static int DEFAULT_CACHE_SIZE = 10;

        private List<GpxUserMessage> _messages; // these are in arrival order 0 to n
        private int _cacheSize = DEFAULT_CACHE_SIZE; // the maximum number that can be in this list

        private void cleanCache()
        {
            if (_messages != null)
            {
                while (_messages.Count > _cacheSize)
                {
                    // RemoveAt(0) shifts the whole list, so each call costs time in proportion to
                    // the list length.
                    _messages.RemoveAt(0); // remove the first item, messages are in FIFO order.
                }
            }
        }
    }
}
