/*
 * Plain data classes that describe a connected dongle. Each holds its USB information plus one
 * parameter set per analyzer model. The occupied bandwidth code below picks the set to read by
 * comparing the product name derived from the serial number, so callers fill only the set that
 * matches the model.
 */
using DeviceManagement;

namespace DongleParameter
{
    /// <summary>
    /// Parameter set for the DORMEVAN2012 model, with public fields and no range checks.
    /// </summary>
    public class DORMEVAN2012ParameterInfo
    {
        public uint StartFrequency;
        public uint Step;
        public uint ResolutionBandWidth;
        /// <summary>
        /// OccupiedBandwidth_Initialize reads this through Convert.ToInt32, which throws
        /// OverflowException for values above int.MaxValue.
        /// </summary>
        public uint Points;
        public int Amplitude;
        public uint SweepTime;
        /// <summary>
        /// The parameterized constructor does not set Run, so it stays false unless assigned
        /// afterwards.
        /// </summary>
        public bool Run;
        public bool ExternalAttenuator;
        public int AmplitudeUnitIndex;
        public double AntennaFactor;
        public DORMEVAN2012ParameterInfo() { }
        /// <summary>
        /// Copies every argument into the field of the same name, leaving Run at its default.
        /// </summary>
        public DORMEVAN2012ParameterInfo(uint _StartFrequency, uint _Step, uint _ResolutionBandWidth, uint _Points, int _Amplitude, uint _SweepTime, bool _ExternalAttenuator, int _AmplitudeUnitIndex, double _AntennaFactor)
        {
            StartFrequency = _StartFrequency;
            Step = _Step;
            ResolutionBandWidth = _ResolutionBandWidth;
            Points = _Points;
            Amplitude = _Amplitude;
            SweepTime = _SweepTime;
            ExternalAttenuator = _ExternalAttenuator;
            AmplitudeUnitIndex = _AmplitudeUnitIndex;
            AntennaFactor = _AntennaFactor;
        }
    }

    /// <summary>
    /// Parameter set for the VSA2017 model; the ptl-prefixed fields form the driver group and the
    /// rest form the user group, as the section comments mark.
    /// </summary>
    public class VSA2017ParameterInfo
    {
        //---var for driver parameter---
        public ulong ptlFrequency;
        public ulong ptlStepFrequency;
        public ushort ptlPoints;
        public ushort ptlMode;
        public uint ptlMainPeriod;
        public ushort ptlADCTrgoPrescaler;
        public ushort ptlADCTrgoPeriod;
        public ushort ptlSampleBufferSize;
        public ushort ptlTxPoints;
        public byte ptlCICLoopCount;
        public byte ptlCICDelayCount;
        public byte ptlCICShiftCount;
        public byte ptlRBWTableIndex;
        public byte ptlVBWTableIndex;
        public byte ptlAttn;
        public bool ptlSetAmplitudePin; // SetAmplitude Pin: LOW = 1, 0  HIGH = 0, 1
        public byte ptlVGCPara;
        public uint ptlDDSVariable;
        public uint ptlDDSIncrement;
        public ushort ptlDDSNumber;

        public byte ptlMax2112XTALDividerRegister;
        public byte ptlMax2112LowpassFilterRegister;
        public byte ptlMax2112ControlRegister;
        public ushort ptlPllDelayPeriod;
        public ushort ptlSampleIndex;
        public ushort DetectorType;
        public bool TriggerIsOn;

        //---var for user---
        public bool AutoRBWOfPLL;
        public bool AutoRBWOfFFT;
        public bool AutoVBW;
        public int RBWIndexOfPLL;
        public double RBWWindowParameterOfFFT;
        public int VBWIndex;
        /// <summary>
        /// OccupiedBandwidth_Initialize passes this to ChannelPowerFunction.Return_RBW_Factor
        /// together with the spacing between points.
        /// </summary>
        public double RBW;
        public uint VBW;

        public ulong StartFrequency;
        public ulong CenterFrequency;
        /// <summary>
        /// Divided by Points - 1 to get the spacing between points; for example, a span of
        /// 1,000,000 with 101 points gives 10,000 per point.
        /// </summary>
        public ulong SpanFrequency;
        public bool CenterFrequencyIsKey;
        public bool SetSpanWithCenterFrequency;

        public bool ReverseFrequencyOfFFT;

        public double Amplitude;
        public int AmplitudeUnitIndex;
        public double AntennaFactor;
        public double AdditionalValueForUnit;
        public double ReferenceValue;
        public int DongleWorkingMode;

        //--for demodulation mode
        public byte DemodulationMode; //AM = 1, FM = 2
        public byte CurrentChartIndexOfDemodulation; //Demodulation diagram, 0 = Message, 1 = Equalized Spectrum
        public double SamplesDividedBySymbol;
        public ulong SymbolRate;
        public uint FramePeriod;
        public bool AutoPhaseShift;
        public double ShiftPhase;
        public int SymbolDisplayNumberOfDigitalDemodulation;
        public int DensityEscapeFactorCoefficientIndex;
        public int FrequencyOffset;
        public double AmplitudeOffset;
        public bool ExternalIQ;
        public byte ScanMode;

        public VSA2017ParameterInfo() { }
    }

    /// <summary>
    /// Bundles the USB information with both model parameter sets.
    /// </summary>
    public class DORMEVANDongleInfo
    {
        public USBDongleInfo USBDongleInfo;
        public DORMEVAN2012ParameterInfo DORMEVAN2012Para;
        public VSA2017ParameterInfo VSA2017Para;

        /// <summary>
        /// Creates all three members, so none of them is null right after construction, whichever
        /// model is attached.
        /// </summary>
        public DORMEVANDongleInfo()
        {
            USBDongleInfo = new USBDongleInfo();
            DORMEVAN2012Para = new DORMEVAN2012ParameterInfo();
            VSA2017Para = new VSA2017ParameterInfo();
        }
    }
}
