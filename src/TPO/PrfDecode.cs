/*
 * Static decoders that turn device code bytes into phase indices and pack them, together with a
 * low-nibble type code, into the first byte of a COND_PROF_PART. GetPhasePowByC1 and
 * GetPhaseUIByC1 map single codes and return 255 for anything they do not match. SetNamePhase_308
 * splits a two-digit code into tens (the phase) and units (the type), uses the same two tens
 * mappings, and edits the byte in place. GetPhasePowByE maps a separate code set and never returns
 * 255.
 */
namespace TPO
{
    class PrfDecode
    {
        static byte GetPhasePowByC1(byte c1)
        {
            switch (c1)
            {
                case 0:     //прямой порядок чередования X1-X3
                    return 3;

                case 2:     //обратный порядок чередования X1-X3
                    return 0;

                case 4:     // Нейтраль Загрузка через X1
                    return 1;

                case 6: // обратный порядок чередования X3-X1 , Нейтраль нагрузка через X3
                    return 2;
            }
            // Codes other than 0, 2, 4 and 6 give 255.
            return byte.MaxValue;
        }

        static byte GetPhaseUIByC1(byte c1)
        {
            switch (c1)
            {
                case 3:
                    return 0;
                case 5:
                    return 1;
                case 7:
                    return 2;
                default:
                    return byte.MaxValue;
            }
        }

        /// <summary>
        /// Only the first byte of *part changes, and bits 6 and 7 are kept on every path. Example c
        /// = 63: tens 6 gives phase 2 and units 3 give low nibble 12. The final merge then puts 2
        /// into bits 4 and 5, so a byte that was 0 becomes 0x2C.
        /// </summary>
        unsafe static void SetNamePhase_308(byte c, COND_PROF_PART* part)
        {
            int phase;
            bool isPowerPhase = true;
            byte tens = (byte)(c / 10);
            byte units = (byte)(c % 10);
            // Code 14 is handled on its own: bits 0 to 5 become 0x39 and the phase merge is
            // skipped.
            if (c == 14)
            {
                *((sbyte*)part) = (sbyte)((*((byte*)part) & 0xc0) | 0x39);
            }
            else
            {
                // After both switches, a XOR merge places the phase into bits 4 and 5: those bits
                // come from phase << 4 and every other bit stays. An unmatched phase of 0xFF sets
                // both bits, so c = 99 leaves 3 in that field.
                switch (tens)
                {
                    case 0:
                        phase = 3;
                        break;

                    case 2:
                        phase = 0;
                        break;

                    case 4:
                        phase = 1;
                        break;

                    case 6:
                        phase = 2;
                        break;

                    // Tens outside 0, 2, 4 and 6 are retried below against the 3, 5, 7 set, the
                    // same mapping as GetPhaseUIByC1.
                    default:
                        phase = 0xff;
                        isPowerPhase = false;
                        break;
                }
                if (isPowerPhase)
                {
                    // Units other than 1, 3 and 9 leave the low nibble as it was.
                    switch (units)
                    {
                        case 1:
                            *((sbyte*)part) = (sbyte)((*((byte*)part) & 240) | 13);
                            break;

                        case 3:
                            *((sbyte*)part) = (sbyte)((*((byte*)part) & 240) | 12);
                            break;

                        case 9:
                            *((sbyte*)part) = (sbyte)((*((byte*)part) & 240) | 11);
                            break;
                    }
                }
                else
                {
                    switch (tens)
                    {
                        case 3:
                            phase = 0;
                            break;

                        case 5:
                            phase = 1;
                            break;

                        case 7:
                            phase = 2;
                            break;

                        default:
                            phase = 0xff;
                            break;
                    }
                    switch (units)
                    {
                        case 1:
                            *((sbyte*)part) = (sbyte)((*((byte*)part) & 240) | 14);
                            break;

                        // The OR with 15 sets all four low bits without clearing them first, which
                        // gives the same nibble as masking would.
                        case 2:
                            *((sbyte*)part) = (sbyte)(*((byte*)part) | 15);
                            break;

                        case 3:
                            *((sbyte*)part) = (sbyte)((*((byte*)part) & 240) | 10);
                            break;
                    }
                }
                *((sbyte*)part) = (sbyte)((((phase << 4) ^ *((byte*)part)) & 0x30) ^ *((byte*)part));
            }
        }

        /// <summary>
        /// Code 0 derives the result from Model. Only bit 15 of its low 16 bits counts, and it
        /// lands in bit 1, so the result is 0 or 2: Model 0x8000 gives 2 and 0x4000 gives 0.
        /// Unlisted codes return 0.
        /// </summary>
        static byte GetPhasePowByE(byte e)
        {
            switch (e)
            {
                case 0:
                    return (byte)(((ushort)dlms_vers.Prot.dll.Info.Model >> 0xe) & 2);
                case 0x97:
                    return 0;

                case 0x98:
                    return 1;
            }
            return 0;
        }
    }
}
