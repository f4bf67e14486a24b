/*
 * Pairs two nullable DateTime bounds; null leaves that side unset.
 */
using System;

namespace WelraRel
{
    public class LowerUpperValuePair
    {
        public DateTime? LowerValue { get; set; }
        public DateTime? UpperValue { get; set; }
    }
}
