/*
 * Builds item-purchase log message 8011. It records the item id, gold, bound and unbound credit
 * amounts, hero level, and a list of purchased items with their prices. ToBytes sets count from
 * sItemLst, writes the fixed fields after the header, then one 15-byte record per list entry.
 */
using System;
using System.Collections.Generic;
using System.Text;

//道具购买 
namespace PNet
{ 
    public class pNetMsgLogShopBuy : pNetMessage
    {
        public short HeroLevel = 1;
        public int nID;//id
        public int golds;
        public int bcredit;//绑定点卷
        public int credit;//点卷
        /// <summary>
        /// ToBytes overwrites count with the size of sItemLst, so any value set beforehand is
        /// ignored.
        /// </summary>
        public short count;

        public List<REWARDINFO> sItemLst = new List<REWARDINFO>();

        public pNetMsgLogShopBuy()
        {
            msgId = 8011;
        }
        public override int Length()
        {
            // The 16 covers nID, golds, bcredit and credit, and the 4 covers HeroLevel and count.
            // Each item record is type 1 + id 4 + count 4 + dangci 1 + priceType 1 + price 4 = 15
            // bytes.
            return base.Length() + 16 + 4 + 15 * sItemLst.Count;//2是数量
        }
        public override byte[] ToBytes()
        {
            int offset = 0;
            // Length counts sItemLst.Count directly, so the buffer size does not depend on this
            // assignment. It only decides the count value written into the message.
            count = (short)sItemLst.Count;
            byte[] temp = new byte[Length()];
            base.ToBytes().CopyTo(temp, offset);
            offset += base.Length();
            BitConverter.GetBytes(nID).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(golds).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(bcredit).CopyTo(temp, offset);
            offset += sizeof(int);
            BitConverter.GetBytes(credit).CopyTo(temp, offset);
            offset += sizeof(int);
            // HeroLevel is written after the four ints, not first as it is declared, so the wire
            // order differs from the field order.
            BitConverter.GetBytes(HeroLevel).CopyTo(temp, offset);
            offset += sizeof(short);
            BitConverter.GetBytes(count).CopyTo(temp, offset);
            offset += sizeof(short);
            // Each record adds priceType and price to the fields used in the reward lists of the
            // other messages.
            for (int i = 0; i < sItemLst.Count; i++)
            {
                temp[offset++] = sItemLst[i].type;
                BitConverter.GetBytes(sItemLst[i].id).CopyTo(temp, offset);
                offset += sizeof(int);
                BitConverter.GetBytes(sItemLst[i].count).CopyTo(temp, offset);
                offset += sizeof(int);
                temp[offset++] = sItemLst[i].dangci;
                temp[offset++] = sItemLst[i].priceType;
                BitConverter.GetBytes(sItemLst[i].price).CopyTo(temp, offset);
                offset += sizeof(int);
            }

            return temp;
        }
    }
}
