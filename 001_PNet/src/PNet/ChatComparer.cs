/*
 * Orders Chat_Message_Info values by their time field, earliest first, so a sort with this
 * comparer lists messages in time order; equal times compare as 0.
 */
using System.Collections.Generic;

namespace PNet
{
    public class ChatComparer : IComparer<Chat_Message_Info>
    {

        public ChatComparer()
        {

        }

        public int Compare(Chat_Message_Info left, Chat_Message_Info right)
        {
            if (left.time > right.time)
            {
                return 1;
            }
            else if (left.time < right.time)
            {
                return -1;
            }
            else
            {
               return 0; 
            }
        }
    }
}
