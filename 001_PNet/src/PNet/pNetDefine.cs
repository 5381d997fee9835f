/*
 * Holds shared protocol constants and a lazily created singleton whose protected constructor
 * registers itself as the instance.
 */
namespace PNet
{
    public class pNetDefine
    {

        static pNetDefine m_Instance;
        protected pNetDefine(){
            m_Instance = this;
        }
        public static int INVALID_INDEX = -1;
        public static int PACKAGE_HEADER_LENGTH = 10;
        public static int MAX_USERS_GAMEROOM = 6;
        public static pNetGuid UNASSIGNED_PNET_GUID = new pNetGuid(ulong.MaxValue);
        public static pNetAddress UNASSIGNED_PNET_ADDRESS = new pNetAddress(0, 0);
        public static int DEFAULT_MTU_SIZE = 1492;



        public static pNetDefine Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    new pNetDefine();
                }
                return m_Instance;
            }
        }

        public void Init(){

        }
    }
}
