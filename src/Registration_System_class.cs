using System;

namespace Registration_System_class
{
    // تعريف ستركيت حاوي
    public struct latestudent
    {
        /// <summary>
        /// Both fields are reference strings, so a default instance holds null serial and name.
        /// </summary>
        public String serial;
        public String name;
    };

    // The bytes of an actor's picture; a default instance holds no bytes.
    public struct ImageByte
    {
        public byte[] picbyte;
    };
}
