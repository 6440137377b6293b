using System;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace VCapStream.Tests
{
    public class Win32ApiTests
    {
        [Fact]
        public void CriticalSection_HasTheNativeLayout()
        {
            // LONG counts, then HANDLEs and a ULONG_PTR, each the size of a pointer.
            Type cs = typeof(Win32Api.CRITICAL_SECTION);
            int p = IntPtr.Size;
            Assert.Equal(new[] { p, p + 4, p + 8, 2 * p + 8, 3 * p + 8 },
                new[] { "LockCount", "RecursionCount", "OwningThread", "LockSemaphore", "Reserved" }.Select(f => (int)Marshal.OffsetOf(cs, f)));
            Assert.Equal(4 * p + 8, Marshal.SizeOf(cs));
        }
    }
}
