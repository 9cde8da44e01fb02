using System;

namespace MuPDF
{
    /// <summary>
    /// Opaque structure type for representing a device.
    /// </summary>
    public unsafe class Device : IDisposable
    {
        #region Fields

        /// <summary>
        /// Referenced device pointer.
        /// </summary>
        private fz_device* _device;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Device"/>
        /// class using the specified managed reference.
        /// </summary>
        /// <param name="device">The device.</param>
        internal Device(fz_device* device)
        {
            // Takes ownership of the native device without adding a reference; ReleaseHandle drops
            // it exactly once.
            _device = device;
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// Returns the referenced device pointer.
        /// </summary>
        internal fz_device* Ptr
        {
            get
            {
                return _device;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Create a device that draws on a pixmap.
        /// </summary>
        /// <param name="pixmap">Target drawing surface.</param>
        /// <param name="matrix">Transformation applied while drawing.</param>
        public static Device NewDraw(Pixmap pixmap, Matrix matrix)
        {
            // The matrix converts to the native one, which is passed by copy.
            fz_device* device = MuPDFWrapper.fz_new_draw_device(Context.Ptr, matrix, pixmap.Ptr);
            // A null return means the native call failed, and the error is read back from the
            // shared context.
            if (device != null)
                return new Device(device);

            throw MuException.FromContext();
        }

        /// <summary>
        /// Create a device that draws on a pixmap.
        /// </summary>
        /// <param name="pixmap">Target drawing surface.</param>
        public static Device NewDraw(Pixmap pixmap)
        {
            // Passing the identity matrix draws the page untransformed, in its own coordinates.
            fz_device* device = MuPDFWrapper.fz_new_draw_device(Context.Ptr, MuPDFWrapper.fz_identity,
                                                                pixmap.Ptr);
            if (device != null)
                return new Device(device);

            throw MuException.FromContext();
        }

        /// <summary>
        /// Create a device to extract a structured text.
        /// </summary>
        /// <param name="textPage">Page to extract text from.</param>
        /// <returns>Device instance.</returns>
        public static Device NewStructureText(TextPage textPage)
        {
            // The last argument is zero, so no extra text-extraction options are set.
            fz_device* device = MuPDFWrapper.fz_new_stext_device(Context.Ptr, textPage.Ptr, 0);
            if (device != null)
                return new Device(device);

            throw MuException.FromContext();
        }

        /// <summary>
        /// Enables device hints.
        /// </summary>
        /// <param name="hints">
        /// Hints to enable in the device.
        /// </param>
        /// <remarks>
        /// <para>The listed hints will be used.</para>
        /// <para>
        /// <note type="note">
        /// Making device hints effective is
        /// up to output devices, which don't have to react to any or all
        /// of the device hints.
        /// </note>
        /// </para>
        /// </remarks>
        public void EnableDeviceHints(DeviceHints hints)
        {
            // The hints value is cast to int so that several flags combined in DeviceHints reach
            // the native call as one bit mask.
            MuPDFWrapper.fz_enable_device_hints(Context.Ptr, _device, (int)hints);

            // Keeps this wrapper reachable until the native call returns, so the pointer cannot be
            // released mid-call.
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Disables device hints.
        /// </summary>
        /// <param name="hints">
        /// Hints to disable in the device.
        /// </param>
        /// <remarks>
        /// The listed device hints will not be used anymore.
        /// </remarks>
        public void DisableDeviceHints(DeviceHints hints)
        {
            MuPDFWrapper.fz_disable_device_hints(Context.Ptr, _device, (int)hints);

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Indicates that the device will no longer be used. Call this after executing
        /// fz_run_display_list, fz_run_page or fz_run_page_contents to signal to the device
        /// that no more calls will be made that reference objects in any buffers that have been
        /// passed to the device.
        /// </summary>
        public void Close()
        {
            // A zero return is treated as failure and turned into an exception from the context
            // error.
            if (MuPDFWrapper.CloseDevice(Context.Ptr, _device) == 0)
                throw MuException.FromContext();
            GC.KeepAlive(this);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Releases the instance reference.
        /// </summary>
        private void ReleaseHandle()
        {
            // The device is closed before it is dropped; the result is ignored here so that
            // release always goes on to drop it.
            MuPDFWrapper.CloseDevice(Context.Ptr, _device);

            // Dropping releases this wrapper's reference; the field is then cleared so a later
            // call sees null.
            MuPDFWrapper.fz_drop_device(Context.Ptr, _device);
            _device = null;
        }

        /// <summary>
        /// Tries to create a managed instance of the device object.
        /// </summary>
        /// <param name="device">The device object to wrap.</param>
        /// <returns>
        /// Managed device instance.
        /// </returns>
        private static Device TryCreateDevice(fz_device* device)
        {
            // Same null-check-or-throw rule as the factory methods above.
            if (device != null)
                return new Device(device);

            throw MuException.FromContext();
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        /// <param name="programmatic">Whether this method was called programmatically.</param>
        protected virtual void Dispose(bool programmatic)
        {
            // if called programatically
            if (programmatic)
                ReleaseHandle();
        }

        /// <summary>
        /// Releases resources held by this instance.
        /// </summary>
        public void Dispose()
        {
            // Only the programmatic path releases the device; no finalizer is declared here, so an
            // undisposed Device is not released.
            Dispose(true);
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time
            GC.SuppressFinalize(this);
            //(Needed by .Net)
            GC.KeepAlive(this);
        }

        #endregion
    }
}
