/*
 * Wraps native DirectMusic and DirectSound data for managed callers in two styles. Plain parameter
 * blocks, for audio parameters and port info, are allocated by the Allocated* constructors through
 * NativeMethods.@new. Typed properties read and write fixed byte offsets in those blocks, and
 * Dispose frees them through NativeMethods.delete, which also nulls the pointer. Interface
 * wrappers for effects, the reference clock, segments, ports and performances hold a native
 * interface pointer passed to an internal constructor and route disposal through a partial Dispose
 * chain. In both styles a null pointer marks a disposed or never-set object, and checkbase turns
 * any guarded access to it into an exception. Static classes alongside hold channel and segment
 * flag values, effect parameter limits and unit conversion helpers.
 */
namespace DirectMidi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;
    using directmidi;

    /// <summary>
    /// Special channel numbers counted down from the top of the uint range: BROADCAST_PERFORMANCE
    /// is 0xFFFFFFFF, BROADCAST_AUDIOPATH 0xFFFFFFFE, BROADCAST_SEGMENT 0xFFFFFFFD,
    /// BROADCAST_GROUPS 0xFFFFFFFC and ALL 0xFFFFFFFB. They are public static fields rather than
    /// constants, so they are read at run time and any caller can reassign them.
    /// </summary>
    public static class DMUS_PCHANNEL
    {
        public static uint ALL = uint.MaxValue - 4;
        public static uint BROADCAST_AUDIOPATH = uint.MaxValue - 1;
        public static uint BROADCAST_GROUPS = uint.MaxValue - 3;
        public static uint BROADCAST_PERFORMANCE = uint.MaxValue;
        public static uint BROADCAST_SEGMENT = uint.MaxValue - 2;
    }

    /// <summary>
    /// ALLTRACKS and ANYTRACK share the value 0x80000000, the top bit of a uint, so a comparison
    /// against one also matches the other. REPEAT_INFINITE is 0xFFFFFFFF.
    /// </summary>
    public static class DMUS_SEG
    {
        public static uint ALLTRACKS = 0x80000000;
        public static uint ANYTRACK = 0x80000000;
        public static uint REPEAT_INFINITE = uint.MaxValue;
    }

    /// <summary>
    /// Holds the pointer to a native audio-parameter block. A null pointer means the block was
    /// never allocated or has already been freed, and checkbase turns any later access into an
    /// exception.
    /// </summary>
    public class AudioParamsBase
    {
        protected unsafe _DMUS_AUDIOPARAMS* @base;

        /// <summary>
        /// Gives code in this assembly the raw block pointer after the null check, so it can pass
        /// the block to native calls. The pointer is not checked again after it is returned, so a
        /// holder of it has no guard against a later Dispose.
        /// </summary>
        internal unsafe _DMUS_AUDIOPARAMS* baseref()
        {
            this.checkbase();
            return this.@base;
        }

        /// <summary>
        /// The single-string constructor of ArgumentNullException takes a parameter name. This text
        /// therefore shows up as ParamName, not as a free-form message, which matters to code that
        /// inspects the caught exception.
        /// </summary>
        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    /// <summary>
    /// Frees the native block on disposal. Both branches of Dispose(bool) reach FreeUnmanaged, so
    /// disposing true and false take the same path and free the same memory.
    /// </summary>
    public class DisposableAudioParams : AudioParamsBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        /// <summary>
        /// The null test makes freeing idempotent. A second Dispose, or a Dispose after a failed
        /// allocation, finds null and does nothing.
        /// </summary>
        private unsafe void FreeUnmanaged()
        {
            if (this.@base != null)
            {
                NativeMethods.delete(this.@base);
                // Nulling the pointer after delete makes checkbase reject later property access
                // instead of touching freed memory.
                this.@base = null;
            }
        }

        /// <summary>
        /// Both branches end in FreeUnmanaged; DisposeManaged only forwards to it.
        /// </summary>
        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }


        public void Dispose()
        {
            this.Dispose(true);
            // Removes this object from finalization, because the block has already been freed by
            // the call above.
            GC.SuppressFinalize(this);
        }
    }

    public class AllocatedAudioParams : DisposableAudioParams
    {
        public unsafe AllocatedAudioParams()
        {
            bool fSuccess = false;
            try
            {
                // 40 bytes matches the layout DMUS_AUDIOPARAMS uses: six 4-byte fields at offsets
                // 0, 4, 8, 12, 16 and 20, then a 16-byte GUID at 24, ending at 24 + 16 = 40.
                _DMUS_AUDIOPARAMS* pDMUS_AUDIOPARAMSPtr1 = (_DMUS_AUDIOPARAMS*)NativeMethods.@new(40);
                this.@base = pDMUS_AUDIOPARAMSPtr1;
                fSuccess = true;
            }
            finally
            {
                if (!fSuccess)
                {
                    base.Dispose(true);
                }
            }
        }
    }

    /// <summary>
    /// Presents the 40-byte block as typed properties. Each accessor calls checkbase first and then
    /// reads or writes a 4-byte int at a fixed offset. The uint and enum properties reinterpret
    /// those bits with no range check, so a stored -1 reads back as 4294967295.
    /// </summary>
    public class DMUS_AUDIOPARAMS : AllocatedAudioParams
    {
        public unsafe bool fInitNow
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Running checkbase before the pointer arithmetic keeps a disposed object from
                // dereferencing null plus an offset.
                this.checkbase();
                // fInitNow is a 4-byte int at offset 4. Any nonzero value reads as true, and the
                // setter writes exactly 1 or 0.
                return *(int*)((byte*)this.@base + 4) != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 4) = value ? 1 : 0;
            }
        }
        public unsafe DMUS_AUDIOF dwFeatures
        {
            get
            {
                this.checkbase();
                // dwFeatures lives at offset 12. The int is cast through uint to DMUS_AUDIOF, so
                // bits that match no named member pass through unchanged.
                return (DMUS_AUDIOF)(uint)*(int*)((byte*)this.@base + 12);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 12) = (int)value;
            }
        }
        public unsafe uint dwSampleRate
        {
            get
            {
                this.checkbase();
                // dwSampleRate sits at offset 20, the last 4-byte field before the GUID.
                return (uint)*(int*)((byte*)this.@base + 20);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 20) = (int)value;
            }
        }
        public unsafe uint dwSize
        {
            get
            {
                this.checkbase();
                // dwSize is the first field, read straight from the block start at offset 0.
                return (uint)*(int*)this.@base;
            }
            set
            {
                this.checkbase();
                *(int*)this.@base = (int)value;
            }
        }
        public unsafe DMUS_AUDIOP dwValidData
        {
            get
            {
                this.checkbase();
                // dwValidData sits at offset 8 and is cast to the DMUS_AUDIOP enum in the same
                // bit-preserving way as dwFeatures.
                return (DMUS_AUDIOP)(uint)*(int*)((byte*)this.@base + 8);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 8) = (int)value;
            }
        }
        public unsafe uint dwVoices
        {
            get
            {
                this.checkbase();
                // dwVoices sits at offset 16.
                return (uint)*(int*)((byte*)this.@base + 16);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 16) = (int)value;
            }
        }
        public DMUS_AUDIOPARAMS()
        {
            bool fSuccess = false;
            try
            {
                this.dwSize = 40;
                fSuccess = true;
            }
            finally
            {
                if (!fSuccess)
                {
                    base.Dispose(true);
                }
            }
        }

        public unsafe Guid clsidDefaultSynth
        {
            get
            {
                this.checkbase();
                // There is no setter, so this wrapper cannot change the GUID. The getter converts
                // the 16 bytes at offset 24, the end of the block, through
                // NativeMethods.ToSystemGuid.
                return NativeMethods.ToSystemGuid((_GUID*)((byte*)this.@base + 24));
            }
        }
    }

    /// <summary>
    /// Explicit layout pins the three fields at offsets 0, 4 and 8 in a 12-byte struct. Its memory
    /// image is therefore exactly three 4-byte values, with no padding between them.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 12, Pack = 8)]
    public struct DMUS_MUTE_PARAM
    {
        [FieldOffset(0)]
        public uint dwPChannel;

        [FieldOffset(4)]
        public uint dwPChannelMap;
        /// <summary>
        /// fMute is held as a 4-byte int. Mute reads any nonzero value as true and writes 1 or 0,
        /// so a value of 2 in fMute still reads as muted.
        /// </summary>
        [FieldOffset(8)]
        private int fMute;
        public bool Mute
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.fMute != 0;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                this.fMute = value ? 1 : 0;
            }
        }
    }

    /// <summary>
    /// Limits and defaults for the waves reverb parameters; nothing here clamps values against
    /// them. HIGHFREQRTRATIO's default equals its minimum, 0.001. INGAIN and REVERBMIX default to
    /// their maximum, 0, within the range -96 to 0. REVERBTIME defaults to 1000 within 0.001 to
    /// 3000.
    /// </summary>
    public static class DSFX_WAVESREVERB
    {
        public static float HIGHFREQRTRATIO_DEFAULT = 0.001f;
        public static float HIGHFREQRTRATIO_MAX = 0.999f;
        public static float HIGHFREQRTRATIO_MIN = 0.001f;
        public static float INGAIN_DEFAULT = 0f;
        public static float INGAIN_MAX = 0f;
        public static float INGAIN_MIN = -96f;
        public static float REVERBMIX_DEFAULT = 0f;
        public static float REVERBMIX_MAX = 0f;
        public static float REVERBMIX_MIN = -96f;
        public static float REVERBTIME_DEFAULT = 1000f;
        public static float REVERBTIME_MAX = 3000f;
        public static float REVERBTIME_MIN = 0.001f;
    }

    /// <summary>
    /// The global:: qualifier is needed because this namespace declares a managed class with the
    /// same name, IDirectSoundFXWavesReverb. An unqualified name would resolve to that class
    /// instead of the native interface type.
    /// </summary>
    public class WavesReverbBase
    {
        protected unsafe global::IDirectSoundFXWavesReverb* @base;

        /// <summary>
        /// Null means disposed or never set, and any member that calls this throws at that point.
        /// </summary>
        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableWavesReverb : WavesReverbBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        /// <summary>
        /// disposing true and false both end in FreeUnmanaged, so the same release path runs either
        /// way.
        /// </summary>
        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            // Disposes first and then removes the object from finalization, so the release path
            // runs once through this call.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXWavesReverb : DisposableWavesReverb
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can wrap a native pointer. It
        /// forwards pRef and fAddRef unchanged to DisposableWavesReverb and adds no state of its
        /// own.
        /// </summary>
        internal unsafe IDirectSoundFXWavesReverb(global::IDirectSoundFXWavesReverb* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// RATEHZ_MAX is 0x3e8, that is 1000, so the rate range is 1 to 1000. WAVE_TRIANGLE 0 and
    /// WAVE_SQUARE 1 are the two waveform codes.
    /// </summary>
    public static class DSFXGARGLE
    {
        public static uint RATEHZ_MAX = 0x3e8;
        public static uint RATEHZ_MIN = 1;
        public static uint WAVE_SQUARE = 1;
        public static uint WAVE_TRIANGLE = 0;
    }

    public class GargleBase
    {
        /// <summary>
        /// Same null-pointer contract as the reverb base, here for the native gargle interface.
        /// </summary>
        protected unsafe global::IDirectSoundFXGargle* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableGargle : GargleBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXGargle : DisposableGargle
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableGargle. Creation is limited to this
        /// assembly.
        /// </summary>
        internal unsafe IDirectSoundFXGargle(global::IDirectSoundFXGargle* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Chorus limits. Compared with DSFXFLANGER, only DELAY_MAX differs: 20 here against 4 there.
    /// Feedback is the one signed range, -99 to 99, and no defaults are given.
    /// </summary>
    public static class DSFXCHORUS
    {
        public static float DELAY_MAX = 20f;
        public static float DELAY_MIN = 0f;
        public static float DEPTH_MAX = 100f;
        public static float DEPTH_MIN = 0f;
        public static float FEEDBACK_MAX = 99f;
        public static float FEEDBACK_MIN = -99f;
        public static float FREQUENCY_MAX = 10f;
        public static float FREQUENCY_MIN = 0f;
        public static float PHASE_MAX = 4f;
        public static float PHASE_MIN = 0f;
        public static float WETDRYMIX_MAX = 100f;
        public static float WETDRYMIX_MIN = 0f;
    }

    public class ChorusBase
    {
        /// <summary>
        /// Native chorus interface pointer; checkbase guards it in the same way as the other effect
        /// bases.
        /// </summary>
        protected unsafe global::IDirectSoundFXChorus* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableChorus : ChorusBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXChorus : DisposableChorus
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableChorus.
        /// </summary>
        internal unsafe IDirectSoundFXChorus(global::IDirectSoundFXChorus* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Same limit set as DSFXCHORUS except DELAY_MAX, which is 4 instead of 20.
    /// </summary>
    public static class DSFXFLANGER
    {
        public static float DELAY_MAX = 4f;
        public static float DELAY_MIN = 0f;
        public static float DEPTH_MAX = 100f;
        public static float DEPTH_MIN = 0f;
        public static float FEEDBACK_MAX = 99f;
        public static float FEEDBACK_MIN = -99f;
        public static float FREQUENCY_MAX = 10f;
        public static float FREQUENCY_MIN = 0f;
        public static float PHASE_MAX = 4f;
        public static float PHASE_MIN = 0f;
        public static float WETDRYMIX_MAX = 100f;
        public static float WETDRYMIX_MIN = 0f;
    }

    public class FlangerBase
    {
        protected unsafe global::IDirectSoundFXFlanger* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableFlanger : FlangerBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXFlanger : DisposableFlanger
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableFlanger.
        /// </summary>
        internal unsafe IDirectSoundFXFlanger(global::IDirectSoundFXFlanger* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Left and right delay share the range 1 to 2000. Feedback and wet/dry mix run 0 to 100.
    /// Unlike the reverb classes, there are no DEFAULT entries.
    /// </summary>
    public static class DSFXECHO
    {
        public static float FEEDBACK_MAX = 100f;
        public static float FEEDBACK_MIN = 0f;
        public static float LEFTDELAY_MAX = 2000f;
        public static float LEFTDELAY_MIN = 1f;
        public static float RIGHTDELAY_MAX = 2000f;
        public static float RIGHTDELAY_MIN = 1f;
        public static float WETDRYMIX_MAX = 100f;
        public static float WETDRYMIX_MIN = 0f;
    }

    public class EchoBase
    {
        protected unsafe global::IDirectSoundFXEcho* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableEcho : EchoBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXEcho : DisposableEcho
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableEcho.
        /// </summary>
        internal unsafe IDirectSoundFXEcho(global::IDirectSoundFXEcho* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// GAIN runs from -60 to 0, so only zero or negative values fit. The post-EQ bandwidth, post-EQ
    /// center frequency and pre-low-pass cutoff all share the range 100 to 8000.
    /// </summary>
    public static class DSFXDISTORTION
    {
        public static float EDGE_MAX = 100f;
        public static float EDGE_MIN = 0f;
        public static float GAIN_MAX = 0f;
        public static float GAIN_MIN = -60f;
        public static float POSTEQBANDWIDTH_MAX = 8000f;
        public static float POSTEQBANDWIDTH_MIN = 100f;
        public static float POSTEQCENTERFREQUENCY_MAX = 8000f;
        public static float POSTEQCENTERFREQUENCY_MIN = 100f;
        public static float PRELOWPASSCUTOFF_MAX = 8000f;
        public static float PRELOWPASSCUTOFF_MIN = 100f;
    }

    public class DistortionBase
    {
        protected unsafe global::IDirectSoundFXDistortion* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableDistortion : DistortionBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXDistortion : DisposableDistortion
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableDistortion.
        /// </summary>
        internal unsafe IDirectSoundFXDistortion(global::IDirectSoundFXDistortion* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// ATTACK starts at 0.01, not 0. GAIN is symmetric at -60 to 60, while THRESHOLD stays at or
    /// below 0. RATIO starts at 1, and RELEASE runs 50 to 3000.
    /// </summary>
    public static class DSFXCOMPRESSOR
    {
        public static float ATTACK_MAX = 500f;
        public static float ATTACK_MIN = 0.01f;
        public static float GAIN_MAX = 60f;
        public static float GAIN_MIN = -60f;
        public static float PREDELAY_MAX = 4f;
        public static float PREDELAY_MIN = 0f;
        public static float RATIO_MAX = 100f;
        public static float RATIO_MIN = 1f;
        public static float RELEASE_MAX = 3000f;
        public static float RELEASE_MIN = 50f;
        public static float THRESHOLD_MAX = 0f;
        public static float THRESHOLD_MIN = -60f;
    }

    public class CompressorBase
    {
        protected unsafe global::IDirectSoundFXCompressor* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableCompressor : CompressorBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXCompressor : DisposableCompressor
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableCompressor.
        /// </summary>
        internal unsafe IDirectSoundFXCompressor(global::IDirectSoundFXCompressor* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Gain is -15 to 15, bandwidth 1 to 36 and center 80 to 16000. As with the other effects,
    /// callers check these themselves.
    /// </summary>
    public static class DSFXPARAMEQ
    {
        public static float BANDWIDTH_MAX = 36f;
        public static float BANDWIDTH_MIN = 1f;
        public static float CENTER_MAX = 16000f;
        public static float CENTER_MIN = 80f;
        public static float GAIN_MAX = 15f;
        public static float GAIN_MIN = -15f;
    }

    public class ParamEqBase
    {
        protected unsafe global::IDirectSoundFXParamEq* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableParamEq : ParamEqBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXParamEq : DisposableParamEq
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableParamEq.
        /// </summary>
        internal unsafe IDirectSoundFXParamEq(global::IDirectSoundFXParamEq* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Mixes int and float limits. QUALITY, REFLECTIONS, REVERB, ROOM and ROOMHF are ints; the rest
    /// are floats. REFLECTIONS_MAX 0x3e8 is 1000 and REVERB_MAX 0x7d0 is 2000. Each DEFAULT lies
    /// inside its MIN to MAX range; for example, REFLECTIONS_DEFAULT -2602 is between -10000 and
    /// 1000.
    /// </summary>
    public static class DSFX_I3DL2REVERB
    {
        public static float DECAYHFRATIO_DEFAULT = 0.83f;
        public static float DECAYHFRATIO_MAX = 2f;
        public static float DECAYHFRATIO_MIN = 0.1f;
        public static float DECAYTIME_DEFAULT = 1.49f;
        public static float DECAYTIME_MAX = 20f;
        public static float DECAYTIME_MIN = 0.1f;
        public static float DENSITY_DEFAULT = 100f;
        public static float DENSITY_MAX = 100f;
        public static float DENSITY_MIN = 0f;
        public static float DIFFUSION_DEFAULT = 100f;
        public static float DIFFUSION_MAX = 100f;
        public static float DIFFUSION_MIN = 0f;
        public static float HFREFERENCE_DEFAULT = 5000f;
        public static float HFREFERENCE_MAX = 20000f;
        public static float HFREFERENCE_MIN = 20f;
        public static int QUALITY_DEFAULT = 2;
        public static int QUALITY_MAX = 3;
        public static int QUALITY_MIN = 0;
        public static int REFLECTIONS_DEFAULT = -2602;
        public static int REFLECTIONS_MAX = 0x3e8;
        public static int REFLECTIONS_MIN = -10000;
        public static float REFLECTIONSDELAY_DEFAULT = 0.007f;
        public static float REFLECTIONSDELAY_MAX = 0.3f;
        public static float REFLECTIONSDELAY_MIN = 0f;
        public static int REVERB_DEFAULT = 200;
        public static int REVERB_MAX = 0x7d0;
        public static int REVERB_MIN = -10000;
        public static float REVERBDELAY_DEFAULT = 0.011f;
        public static float REVERBDELAY_MAX = 0.1f;
        public static float REVERBDELAY_MIN = 0f;
        public static int ROOM_DEFAULT = -1000;
        public static int ROOM_MAX = 0;
        public static int ROOM_MIN = -10000;
        public static int ROOMHF_DEFAULT = -100;
        public static int ROOMHF_MAX = 0;
        public static int ROOMHF_MIN = -10000;
        public static float ROOMROLLOFFFACTOR_DEFAULT = 0f;
        public static float ROOMROLLOFFFACTOR_MAX = 10f;
        public static float ROOMROLLOFFFACTOR_MIN = 0f;
    }

    public class I3DL2ReverbBase
    {
        protected unsafe global::IDirectSoundFXI3DL2Reverb* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableI3DL2Reverb : I3DL2ReverbBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectSoundFXI3DL2Reverb : DisposableI3DL2Reverb
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableI3DL2Reverb.
        /// </summary>
        internal unsafe IDirectSoundFXI3DL2Reverb(global::IDirectSoundFXI3DL2Reverb* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Native reference clock pointer, guarded the same way as the effect bases.
    /// </summary>
    public class ReferenceClockBase
    {
        protected unsafe global::IReferenceClock* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableReferenceClock : ReferenceClockBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public partial class IReferenceClock : DisposableReferenceClock
    {
        /// <summary>
        /// Adapts a managed WaitHandle to the IntPtr overload of AdviseTime and returns its result
        /// unchanged. Only the raw handle value is passed on; nothing here keeps hEvent open after
        /// this call returns, so the caller must keep it alive for as long as the handle is to be
        /// used.
        /// </summary>
        public HR_DMUS AdviseTime(long rtBaseTime, long rtStreamTime, WaitHandle hEvent, ref uint pdwAdviseCookie)
        {
            // Reading Handle on a null hEvent throws NullReferenceException before any native call
            // is made.
            IntPtr hEventRef = hEvent.Handle;
            // pdwAdviseCookie is forwarded by ref, so whatever the IntPtr overload writes reaches
            // the caller.
            return this.AdviseTime(rtBaseTime, rtStreamTime, hEventRef, ref pdwAdviseCookie);
        }

        /// <summary>
        /// Same adaptation as AdviseTime, for a semaphore handle. The same rule about keeping
        /// hSemaphore open applies.
        /// </summary>
        public HR_DMUS AdvisePeriodic(long rtStartTime, long rtPeriodTime, WaitHandle hSemaphore, ref uint pdwAdviseCookie)
        {
            IntPtr hSemaphoreRef = hSemaphore.Handle;
            return this.AdvisePeriodic(rtStartTime, rtPeriodTime, hSemaphoreRef, ref pdwAdviseCookie);
        }

        /// <summary>
        /// Internal wrapping constructor; forwards both arguments unchanged to
        /// DisposableReferenceClock.
        /// </summary>
        internal unsafe IReferenceClock(global::IReferenceClock* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    public class SegmentBase
    {
        /// <summary>
        /// Native segment interface pointer; null marks a disposed or never-set wrapper.
        /// </summary>
        protected unsafe global::IDirectMusicSegment* @base;

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposableSegment : SegmentBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectMusicSegment : DisposableSegment
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposableSegment.
        /// </summary>
        internal unsafe IDirectMusicSegment(global::IDirectMusicSegment* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    public class PortBase
    {
        protected unsafe global::IDirectMusicPort* @base;

        /// <summary>
        /// Returns the raw port pointer after checkbase; passing it through a local does not change
        /// the result. The pointer is not rechecked once returned.
        /// </summary>
        internal unsafe global::IDirectMusicPort* baseref()
        {
            this.checkbase();
            global::IDirectMusicPort* pDirectMusicPortRef1 = this.@base;
            return pDirectMusicPortRef1;
        }

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposablePort : PortBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectMusicPort : DisposablePort
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposablePort.
        /// </summary>
        internal unsafe IDirectMusicPort(global::IDirectMusicPort* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    public class PerformanceBase
    {
        protected unsafe global::IDirectMusicPerformance* @base;

        /// <summary>
        /// Same pattern as the port baseref: checked once, then handed out as a raw pointer.
        /// </summary>
        internal unsafe global::IDirectMusicPerformance* baseref()
        {
            this.checkbase();
            global::IDirectMusicPerformance* pDirectMusicPerformanceRef1 = this.@base;
            return pDirectMusicPerformanceRef1;
        }

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public partial class DisposablePerformance : PerformanceBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class IDirectMusicPerformance : DisposablePerformance
    {
        /// <summary>
        /// Forwards both arguments unchanged to DisposablePerformance.
        /// </summary>
        internal unsafe IDirectMusicPerformance(global::IDirectMusicPerformance* pRef, [MarshalAs(UnmanagedType.U1)] bool fAddRef)
            : base(pRef, fAddRef)
        {
        }
    }

    /// <summary>
    /// Thin int-returning wrappers over NativeMethods converters. The method names do not match the
    /// converters one for one: GainCents calls ConvertVoltageToCentibels and PercentUnits calls
    /// ConvertPercentToFixed, so the callee sets the unit of each result.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// nVoltage is converted relative to nRefVoltage, which is passed along as the second
        /// argument.
        /// </summary>
        public static int GainCents(double nVoltage, double nRefVoltage)
        {
            return NativeMethods.ConvertVoltageToCentibels(nVoltage, nRefVoltage);
        }

        public static int PercentUnits(double nPercent)
        {
            return NativeMethods.ConvertPercentToFixed(nPercent);
        }

        public static int PitchCents(double nFrequency)
        {
            return NativeMethods.ConvertFrequencyToCents(nFrequency);
        }

        public static int TimeCents(double nTime)
        {
            return NativeMethods.ConvertTimeToCents(nTime);
        }
    }

    public class InfoPortBase
    {
        /// <summary>
        /// Native port-info pointer; a null value means never allocated or already freed.
        /// </summary>
        protected unsafe directmidi.INFOPORT* @base;

        public unsafe InfoPortBase()
        {
        }

        /// <summary>
        /// Hands the checked pointer to code in this assembly; the block stays with this object
        /// until Dispose frees it.
        /// </summary>
        internal unsafe directmidi.INFOPORT* baseref()
        {
            this.checkbase();
            return this.@base;
        }

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }

    public class DisposableInfoPort : InfoPortBase, IDisposable
    {
        private void DisposeManaged()
        {
            this.FreeUnmanaged();
        }

        /// <summary>
        /// Deletes the block once and nulls the pointer, so repeated Dispose calls do nothing
        /// further.
        /// </summary>
        private unsafe void FreeUnmanaged()
        {
            if (this.@base != null)
            {
                NativeMethods.delete(this.@base);
                this.@base = null;
            }
        }

        /// <summary>
        /// Both branches end in FreeUnmanaged, matching the audio-parameter disposal.
        /// </summary>
        protected virtual void Dispose([In, MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                this.DisposeManaged();
            }
            else
            {
                this.FreeUnmanaged();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    public class AllocatedInfoPort : DisposableInfoPort
    {
        public unsafe AllocatedInfoPort()
        {
            bool fSuccess = false;
            try
            {
                // 316 bytes covers a 256-byte description area at offset 0, eleven 4-byte fields
                // at offsets 256 through 296, and a 16-byte GUID at 300, ending at 300 + 16 = 316.
                directmidi.INFOPORT* pINFOPORTPtr1 = (directmidi.INFOPORT*)NativeMethods.@new(316);
                this.@base = pINFOPORTPtr1;
                fSuccess = true;
            }
            finally
            {
                if (!fSuccess)
                {
                    base.Dispose(true);
                }
            }
        }
    }

    /// <summary>
    /// Typed view over the 316-byte block. Each accessor runs checkbase and then touches a fixed
    /// offset, and the uint properties reinterpret the stored int bits with no range check.
    /// </summary>
    public class INFOPORT : AllocatedInfoPort
    {
        public unsafe string szPortDescription
        {
            get
            {
                this.checkbase();
                // The description is read from the very start of the block as a wide-character
                // string.
                return NativeMethods.WideToString((char*)this.@base);
            }
            set
            {
                this.checkbase();
                // The setter passes 256 as the limit to StringToWide. The next field, dwFlags,
                // starts at byte 256.
                NativeMethods.StringToWide((char*)this.@base, 256, value);
            }
        }
        public unsafe DMUS_PC dwFlags
        {
            get
            {
                this.checkbase();
                // dwFlags at byte 256 is cast to the DMUS_PC enum; bits with no named member pass
                // through the cast unchanged.
                return (DMUS_PC)(uint)*(int*)((byte*)this.@base + 256);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 256) = (int)value;
            }
        }
        public unsafe uint dwClass
        {
            get
            {
                this.checkbase();
                // dwClass follows dwFlags at byte 260; the remaining uint fields continue in
                // 4-byte steps up to dwFeatures at 296.
                return (uint)*(int*)((byte*)this.@base + 260);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 260) = (int)value;
            }
        }
        public unsafe uint dwType
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 264);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 264) = (int)value;
            }
        }
        public unsafe uint dwMemorySize
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 268);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 268) = (int)value;
            }
        }
        public unsafe uint dwMaxAudioChannels
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 272);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 272) = (int)value;
            }
        }
        public unsafe uint dwMaxVoices
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 276);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 276) = (int)value;
            }
        }
        public unsafe uint dwMaxChannelGroups
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 280);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 280) = (int)value;
            }
        }
        public unsafe uint dwSampleRate
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 284);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 284) = (int)value;
            }
        }
        public unsafe uint dwEffectFlags
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 288);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 288) = (int)value;
            }
        }
        public unsafe uint dwfShare
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 292);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 292) = (int)value;
            }
        }
        public unsafe uint dwFeatures
        {
            get
            {
                this.checkbase();
                return (uint)*(int*)((byte*)this.@base + 296);
            }
            set
            {
                this.checkbase();
                *(int*)((byte*)this.@base + 296) = (int)value;
            }
        }
        public unsafe Guid guidSynthGUID
        {
            get
            {
                this.checkbase();
                // No setter. The getter converts the 16 bytes at offset 300, the last field of the
                // block, through ToSystemGuid.
                return NativeMethods.ToSystemGuid((_GUID*)((byte*)this.@base + 300));
            }
        }
    }

    public class InstrumentInfoBase
    {
        protected unsafe directmidi.INSTRUMENTINFO* @base;

        internal unsafe directmidi.INSTRUMENTINFO* baseref()
        {
            this.checkbase();
            return this.@base;
        }

        protected unsafe void checkbase()
        {
            if (this.@base == null)
            {
                throw new ArgumentNullException("Already disposed of this object");
            }
        }
    }
}
