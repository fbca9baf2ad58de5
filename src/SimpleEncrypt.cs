/*

警告: 这个加密方法不具有任何可靠的安全性，仅用于防止一般用户的查看, 作用类似于 xor 加密但效果更安全

Warning: this encrypt method can't guarantee the reliablity or security, only for prevent general users view the content

*/

public static class SimpleEncrypt
{
    //盐值
    private static byte KeyF = 154;
    private static byte KeyE = 158;
    /// <summary>
    /// FilterAA and Filter55 are complementary bit masks (10101010 and 01010101), so adding a value
    /// masked by each never carries and works like a bitwise OR.
    /// </summary>
    private static byte FilterAA = 170;
    private static byte Filter55 = 85;

    /// <summary>
    /// Scrambles in place by pairing byte i with its mirror at length-1-i. The first min(length/4,
    /// 100) pairs have their bits mixed, and the remaining pairs up to the middle are only XORed
    /// with the keys. For example, length 10 gives max_u 2 and max_i 5, so pairs 0–1 are mixed and
    /// pairs 2–4 are XORed. An odd-length middle byte is untouched, and arrays under 4 bytes are
    /// returned unchanged.
    /// </summary>
    public static void encode(byte[] bytes)
    {
        if(bytes.Length < 4)
        {
            return;
        }
        int length = bytes.Length;
        int max_u = System.Math.Min(length / 4, 100);
        int max_i = length / 2;

        int i = 0;
        for(; i < max_u; i++)
        {
            int lindex = i;
            int rindex = length - 1 - i;

            byte src_l = bytes[lindex];
            byte src_r = bytes[rindex];
            // used to exchange low 4bits and high 4bits
            byte src_x = (byte)(src_l ^ src_r);

            // + binds tighter than ^, so the key is XORed onto the combined byte. The new left
            // byte keeps l's AA bits plus (l^r)'s 55 bits, so XORing both results gives back each
            // side's other half.
            bytes[i] = (byte)((src_l & FilterAA) + (src_x & Filter55) ^ KeyF);
            bytes[rindex] = (byte)((src_r & Filter55) + (src_x & FilterAA) ^ KeyE);
        }

        for(; i < max_i; i++)
        {
            int lindex = i;
            int rindex = length - 1 - i;

            byte src_l = bytes[lindex];
            byte src_r = bytes[rindex];

            bytes[i] = (byte)(src_l ^ KeyF);
            bytes[rindex] = (byte)(src_r ^ KeyE);
        }
    }

    /// <summary>
    /// Must get the same length that encode saw, since max_u and max_i come from it. The second
    /// loop is identical to encode's because XOR with a key is its own inverse.
    /// </summary>
    public static void decode(byte[] bytes)
    {
        if (bytes.Length < 4)
        {
            return;
        }
        int length = bytes.Length;
        int max_u = System.Math.Min(length / 4, 100);
        int max_i = length / 2;

        int i = 0;
        for (; i < max_u; i++)
        {
            int lindex = i;
            int rindex = length - 1 - i;

            // Keys are stripped first here, because encode applied them last.
            byte src_l = (byte)(bytes[lindex] ^ KeyF);
            byte src_r = (byte)(bytes[rindex] ^ KeyE);
            byte src_x = (byte)(src_l ^ src_r);

            bytes[i] = (byte)((src_l & FilterAA) + (src_x & Filter55) );
            bytes[rindex] = (byte)((src_r & Filter55) + (src_x & FilterAA) );
        }

        for (; i < max_i; i++)
        {
            int lindex = i;
            int rindex = length - 1 - i;

            byte src_l = bytes[lindex];
            byte src_r = bytes[rindex];

            bytes[i] = (byte)(src_l ^ KeyF);
            bytes[rindex] = (byte)(src_r ^ KeyE);
        }
    }
}
