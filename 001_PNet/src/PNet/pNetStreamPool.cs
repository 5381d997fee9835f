/*
 * Recycles pNetStream objects through a singleton free list threaded through their NextStream
 * links, seeded with one stream when first created. AllocateStream pops the head, or makes a new
 * stream when the list is empty; ReleaseStream resets a stream and pushes it onto the head. All
 * three list operations hold the static pNetWaitLock.
 */
using UnityEngine;
using System.Threading;
using System.Security.Cryptography;
using System.Security;

namespace PNet
{
    public class pNetStreamPool
    {
        private pNetStream m_FreeHeader = null;
        protected pNetStreamPool()
        {
            m_Instance = this;
            m_FreeHeader = new pNetStream();
        }


        static pNetStreamPool m_Instance = null;
        static pNetWaitLock m_PoolLock = new pNetWaitLock();

        public static pNetStreamPool Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    new pNetStreamPool();
                }
                return m_Instance;
            }
        }

        public void Destroy()
        {
            m_PoolLock.Lock();
            pNetStream s = m_FreeHeader;
            while (s != null)
            {
                pNetStream t = s.NextStream;
                s.NextStream = null;
                s = t;
                if (s != null)
                {
                    s.PrevStream = null;
                }
            }
            // Only the links are cleared; after this, AllocateStream creates new streams until
            // some are released again.
            m_FreeHeader = null;
            m_PoolLock.Unlock();
        }

        public pNetStream AllocateStream()
        {
            m_PoolLock.Lock();
            pNetStream s = null;
            if (m_FreeHeader != null)
            {
                s = m_FreeHeader;
                m_FreeHeader = m_FreeHeader.NextStream;
            }
            else
            {
                s = new pNetStream();
            }
            m_PoolLock.Unlock();
            return s;
        }
        public void ReleaseStream(pNetStream stream)
        {
            // A null stream returns at once without taking the lock.
            if (stream == null)
                return;
            m_PoolLock.Lock();
            // Resetting on release means streams taken back off the list come out empty at
            // position 0.
            stream.Reset();
            if (m_FreeHeader == null){
                m_FreeHeader = stream;
                m_FreeHeader.NextStream = null;
            }else{
                stream.NextStream = m_FreeHeader;
                m_FreeHeader.PrevStream = stream;
                m_FreeHeader = stream;
                m_FreeHeader.PrevStream = null;
                
            }
            m_PoolLock.Unlock();


        }
    }
}
