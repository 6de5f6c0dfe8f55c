/*
 * Builds the text code for a game chat link. A header byte and a payload are packed into bytes,
 * passed through ToBase64, prefixed with "&" and, by default, wrapped in square brackets. Item
 * links carry a quantity and up to three optional extras; every other header carries a single
 * 32-bit value.
 */
using Galsavel.Framework;

namespace JaldaNor
{
    public struct ChatLink
    {
        ChatLinkHeader header;
        uint value;

        byte quantity;
        uint skin;
        uint firstUpgrade;
        uint secondUpgrade;

        public ChatLink(ChatLinkHeader header, uint value)
        {
            // Zeroing the whole struct first gives the fields this constructor doesn't set, such
            // as the item ones, a defined value.
            this = new ChatLink();

            this.header = header;
            this.value = value;
        }

        /// <summary>
        /// An extra left at zero is treated as absent and is left out of the code.
        /// </summary>
        public ChatLink(byte quantity, uint itemID, uint skin = 0, uint firstUpgrade = 0, uint secondUpgrade = 0)
        {
            this = new ChatLink();

            this.header = ChatLinkHeader.Item;

            this.value = itemID;
            this.quantity = quantity;
            this.skin = skin;
            this.firstUpgrade = firstUpgrade;
            this.secondUpgrade = secondUpgrade;
        }

        public override string ToString()
        {
            return ToString(true);
        }

        public string ToString(bool includeBrackets)
        {
            byte[] output = null;
            string outputStr;

            // Only Item headers use the item layout; Map, None and every other header take the
            // five-byte form.
            switch (header)
            {
                case ChatLinkHeader.Item:
                    output = FormatItem();
                    break;
                default:
                    output = FormatDefault();
                    break;
            }

            outputStr = "&" + output.ToBase64();

            return includeBrackets ? "[" + outputStr + "]" : outputStr;
        }

        private byte[] FormatDefault()
        {
            // One header byte plus four bytes of value; quantity and extras are ignored here.
            byte[] result = new byte[5];

            result[0] = (byte)header;
            BinConverter.WriteBytes(result, 1, value);

            return result;
        }

        /// <summary>
        /// Layout: header, quantity, 3-byte item id, a flags byte, then 4 bytes for each extra that
        /// isn't zero, in the order skin, first upgrade, second upgrade.
        /// </summary>
        private byte[] FormatItem()
        {
            ItemType type = ItemType.Default;
            // Header, quantity and the 4-byte id take 6 bytes; the flags byte then takes the id's
            // top byte. The extras add 4 each, so a skin alone gives 10.
            int size = 6;

            if (skin != 0)
            {
                size += 4;
                type |= ItemType.Skinned;
            }
            if (firstUpgrade != 0)
            {
                size += 4;
                type |= ItemType.FirstUpgrade;
            }
            if (secondUpgrade != 0)
            {
                size += 4;
                type |= ItemType.SecondUpgrade;
            }

            // With all three extras set, the array is 6 + 12 = 18 bytes.
            byte[] result = new byte[size];

            result[0] = (byte)header;
            result[1] = quantity;

            BinConverter.WriteBytes(result, 2, value);
            result[5] = (byte)type;

            int index = 6;
            // Extras are written in the same order the flags were checked, so their positions
            // match the flag bits set above.
            if (skin != 0)
            {
                BinConverter.WriteBytes(result, index, skin);
                index += 4;
            }
            if (firstUpgrade != 0)
            {
                BinConverter.WriteBytes(result, index, firstUpgrade);
                index += 4;
            }
            if (secondUpgrade != 0)
            {
                BinConverter.WriteBytes(result, index, secondUpgrade);
                index += 4;
            }

            return result;
        }

        public ChatLinkHeader Header
        {
            get { return header; }
        }

        public uint Value
        {
            get { return value; }
        }

        public static ChatLink Empty
        {
            // A None header with value 0, which still formats to a five-byte code.
            get { return new ChatLink(ChatLinkHeader.None, 0); }
        }
    }
}
