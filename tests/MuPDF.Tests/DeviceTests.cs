/*
 * Checks draw and structured text devices against the native device's own fields, read through the
 * raw pointer. The first test confirms that hints are enabled and disabled bit by bit. The second
 * confirms that Dispose clears the pointer.
 */
using Xunit;

namespace MuPDF.Tests
{
    public unsafe class DeviceTests
    {
        // fz_device starts with int refs, int hints.
        private static int Hints(Device device) => ((int*)device.Ptr)[1];

        [Fact]
        public void DrawDevicesTakeAndDropHints()
        {
            using var pixmap = new Pixmap(20, 10);
            using (var device = Device.NewDraw(pixmap, new Matrix(2, 0, 0, 2, 0, 0)))
            {
                // A new draw device starts with no hints set.
                Assert.Equal(0, Hints(device));
                device.EnableDeviceHints(DeviceHints.DontInterpolateImages | DeviceHints.NoCache);
                // 1 | 2 = 3, both flags set.
                Assert.Equal(3, Hints(device));
                device.DisableDeviceHints(DeviceHints.DontInterpolateImages);
                // Disabling 1 clears that bit only, leaving 2, the NoCache value.
                Assert.Equal((int)DeviceHints.NoCache, Hints(device));
                device.Close();
            }
            using (var device = Device.NewDraw(pixmap))
            {
                device.EnableDeviceHints(DeviceHints.NoCache);
                Assert.Equal(2, Hints(device));
            }
        }

        [Fact]
        public void StructuredTextDeviceClosesAndDisposes()
        {
            using var textPage = new TextPage(100, 100);
            var device = Device.NewStructureText(textPage);
            Assert.True(device.Ptr != null);
            device.Close();
            device.Dispose();
            // Dispose nulls the pointer, so the closed and dropped device cannot be reached again
            // through Ptr.
            Assert.True(device.Ptr == null);
        }
    }
}
