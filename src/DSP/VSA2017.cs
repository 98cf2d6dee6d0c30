/*
 * Signal-processing helpers for I/Q samples: a radix-2 FFT, a window-times-sinc² coefficient
 * table, a plain FIR sum, and analog and digital demodulation measurements. For digital modes, I/Q
 * arrays become Complex samples. A reference radius and a set of ideal constellation angles are
 * chosen by DemodulationMode, and EVM_Formula measures each sample's distance to the nearest ideal
 * point. Get_Phase_Of_Digital_Demodulation repeats that measurement over trial rotations to find a
 * phase offset, using the same rotation formula as Make_IQ_Dephasing. Apart from the two public
 * static fields at the end, which any caller can change, all data passes through arguments.
 */
using System;
using System.Numerics;

namespace DSP
{
    class VSA2017
    {
        /// <summary>
        /// Decimation-in-frequency FFT of the first countN samples. Grade butterfly stages run from
        /// the widest span down to adjacent pairs, and a bit-reversal pass then restores natural
        /// order. countN must be a power of two, and sourceData must hold at least countN values.
        /// For countN = 8: stage 0 pairs (m, m+4) with W[0..3]; stage 1 pairs (m, m+2) inside
        /// blocks 0 and 4 with W[0] and W[2]; stage 2 pairs neighbours with W[0].
        /// </summary>
        public static Complex[] FFT_Formula(Complex[] sourceData, int countN)
        {
            int Grade = Convert.ToInt32(Math.Log(countN, 2));        //FFT級數
            Complex[] pTemp = new Complex[countN];      //中間變數，存放每級運算的結果
            Complex[] pDest = new Complex[countN];      //存放FFT運算後的結果
            pTemp = (Complex[])sourceData.Clone();
            Int32 i;

            // Only half the twiddle factors are needed because the index m*B stays below countN/2:
            // m < C/2 and B·C = countN.
            Complex[] W = new Complex[countN / 2];      //旋轉因子，alpha^0 ... alpha^(countN/2 - 1)
            for (i = 0; i < countN / 2; i++)
            {
                double Angle = -i * Math.PI * 2 / countN;       //角度
                W[i] = new Complex(Math.Cos(Angle), Math.Sin(Angle));   //歐拉公式
            }


            // B is the number of blocks in this stage and C is the length of each block, so B
            // doubles and C halves from stage to stage; for countN = 8, stage 0 has B = 1 and C =
            // 8.
            for (i = 0; i < Grade; i++)   //計算後各級結果;一共分Grade級
            {
                UInt32 B = (UInt32)1 << i;   //B=2^(第幾級), the number of Gnd;外迴圈，表示級數
                UInt32 C = (UInt32)1 << (Grade - i);     //C=2^(剩下幾級), the number of Gnd element;內迴圈，控制跨度
                for (UInt32 j = 0; j < B; j++)  //每個D1~D5終止點都做C次的butterfly運算(跟級數相同，只是個跳轉計數用途；不是表示第幾個backward DFT運算的意思)
                {
                    uint k = j * C;     //第j個要做運算輸出點(取每一行的第一個點)
                    for (UInt32 m = 0; m < C / 2; m++)   //butterfly運算
                    {
                        // The sum of the two half-block samples goes to the first half. Their
                        // difference, rotated by the twiddle factor, goes to the second half. Only
                        // pTemp is read, so no write overwrites an input that is still needed.
                        pDest[m + k] = pTemp[m + k] + pTemp[m + k + C / 2];    //outl(m,j+1) = (inl(x),j+1)
                        pDest[m + C / 2 + k] = (pTemp[m + k] - pTemp[m + k + C / 2]) * W[m * B];    //outl(shift+m,j+1) = (inl(x)-inl(y))W(p)
                    }
                }
                // The copy hands this stage's output to the next stage as input. Reading and
                // writing one array would let an early butterfly overwrite a value that a later
                // one still reads.
                pTemp = (Complex[])pDest.Clone();   //將為計算的結果備份，做下一次計算
            }

            // After the stages, each result sits at the bit-reversed index of its frequency, so
            // position p moves to the index whose Grade-bit pattern is p's reversed. For Grade =
            // 3, p = 1 (001) goes to 4 (100) and p = 3 (011) goes to 6 (110).
            for (UInt32 p = 0; p < countN; p++)     //序列重排
            {
                UInt32 M = 0;    //用於紀錄O[p]，即為最終結果(排序完畢的結果)
                UInt32 R = p;   //用於紀錄除2馀數

                // Each step moves the lowest remaining bit of R into the bottom of M, so after
                // Grade steps M holds p's bits in reverse order.
                for (Int32 q = 0; q < Grade;q++)    //逆排序運算
                {
                    M = M << 1;
                    M |= (R & 1);
                    R >>= 1;
                }
                // pDest can be overwritten here because pTemp holds its own copy of the last
                // stage's results.
                pDest[M] = pTemp[p];    //排序
            }
            return pDest;
        }//end of public static Complex[] FFT_Formula(Complex[] sourceData, int countN)

        /// <summary>
        /// Builds FFTCaculationPoints coefficients, each a four-term cosine window times a squared
        /// sinc centred on point 512, with both scaled on a 1024-point span. _factor sets the sinc
        /// width: its zeros fall where n − 512 is a multiple of 1024/_factor, so _factor = 4 puts
        /// the first zeros 256 points either side of the centre. A _factor of 0 makes every value
        /// 0/0 = NaN.
        /// </summary>
        public static double[] Make_FFT_FIR(double _factor)
        {
            double[] n = new double[DongleParameter.VSA2017.FFTCaculationPoints];       //同FFT運算點數
            double[] haming_window = new double[DongleParameter.VSA2017.FFTCaculationPoints];
            double[] sinc_fun = new double[DongleParameter.VSA2017.FFTCaculationPoints];

            for (int i = 0; i < n.Length; i++)
            {
                // The offset matters at i = 512, where n − 512 would be exactly 0 and the sinc
                // would be 0/0. With the offset, the ratio comes out close to 1.
                n[i] = 0.000000000001 + i;    //把0變成很小的數，否則sinc_fun會計算成NaN，
                //hamimg window
                haming_window[i] = 0.358750
                                    - 0.488290 * Math.Cos(2 * Math.PI * n[i] / 1024)
                                    + 0.141280 * Math.Cos(4 * Math.PI * n[i] / 1024)
                                    - 0.011680 * Math.Cos(6 * Math.PI * n[i] / 1024);

                //sinc function
                //near 0.5~0.35 tarns width
                sinc_fun[i] = Math.Sin(_factor * Math.PI * (n[i] - 512) / 1024)
                               / (_factor * Math.PI * (n[i] - 512) / 1024)
                               * Math.Sin(_factor * Math.PI * (n[i] - 512) / 1024)
                               / (_factor * Math.PI * (n[i] - 512) / 1024);
                n[i] = haming_window[i] * sinc_fun[i];
            }
            return n;
        }

        //instance method:instance.method，靜態方法:MyClass.method
        private static Complex[] Make_IQ_Complex(short[] _iPoint, short[] _qPoint, int _dataLength)
        {
            //Variables
            Complex[] adComplexNumbers = new Complex[_dataLength];

            //Main
            for (int dataIndex = 0; dataIndex < _dataLength; dataIndex++)
            {
                adComplexNumbers[dataIndex] = new Complex(Convert.ToDouble(_iPoint[dataIndex]), Convert.ToDouble(_qPoint[dataIndex]));//轉換為Complex
            }

            return adComplexNumbers;
        }//end of private static Complex[] Make_IQ_Complex(short[] _iPoint, short[] _qPoint, int _dataLength)

        /// <summary>
        /// This overload does the same pairing on doubles and feeds the EVM and analog paths, while
        /// the short overload feeds the phase search.
        /// </summary>
        private static Complex[] Make_IQ_Complex(double[] _iPoint, double[] _qPoint, int _dataLength)
        {
            //Variables
            Complex[] adComplexNumbers = new Complex[_dataLength];

            //Main
            for (int dataIndex = 0; dataIndex < _dataLength; dataIndex++)
            {
                adComplexNumbers[dataIndex] = new Complex(_iPoint[dataIndex], _qPoint[dataIndex]);//轉換為Complex
            }

            return adComplexNumbers;
        }//end of private static Complex[] Make_IQ_Complex(double[] _iPoint, double[] _qPoint, int _dataLength)

        /// <summary>
        /// Mean magnitude of all samples. For example, 3+4j and 0+1j give (5 + 1) / 2 = 3. An empty
        /// array gives 0/0 = NaN.
        /// </summary>
        private static double Get_Amplitude_Average(Complex[] _iqComplex)
        {
            //Variables
            double sum = 0;

            //Main
            foreach (Complex element in _iqComplex)//Avg.=(IQ Amplitude1+...IQ AmplitudeN)/N
            {
                sum += element.Magnitude;
            }
            return sum / _iqComplex.Length;
        }//end of private static double Get_Amplitude_Average(Complex[] _iqComplex)

        /// <summary>
        /// Starts from double.MinValue so that any real magnitude replaces it; an empty array
        /// returns double.MinValue.
        /// </summary>
        private static double Get_Amplitude_Max(Complex[] _iqComplex)
        {
            //Variables
            double maxValue = double.MinValue;
            //Main
            for (int dataIndex = _iqComplex.GetLowerBound(0); dataIndex < _iqComplex.Length; dataIndex++)
            {
                if (maxValue < _iqComplex[dataIndex].Magnitude)
                {
                    maxValue = _iqComplex[dataIndex].Magnitude;
                }
            }
            return maxValue;
        }//end of private static double Get_Amplitude_Max(Complex[] _iqComplex)

        /// <summary>
        /// Slides the coefficients over the input without reversing them and without padding, so
        /// only full overlaps are produced. Output length is _InputBufferSize − _coefficientNumbers
        /// + 1: 10 inputs and 3 taps give 8 outputs, with output[j] = c0·x[j] + c1·x[j+1] +
        /// c2·x[j+2]. If the input is shorter than the tap count minus one, the array size is
        /// negative and the allocation throws.
        /// </summary>
        public static double[] Excute_FIR_Module(double[] _coefficient, int _coefficientNumbers, double[] _InputBuffer, int _InputBufferSize)
        {
            double[] total_Filtered_Output_Signal = new double[_InputBufferSize - _coefficientNumbers + 1];//最後輸出數據量 Length = _InputBufferSize - _coefficientNumbers
            double sumOfConvolution = 0;  //convolution sum
            for (int j = 0; j < _InputBufferSize - _coefficientNumbers + 1; j++)//if(Expected output range) Something happen
            {
                sumOfConvolution = 0;
                for (int i = 0; i < _coefficientNumbers; i++)
                {
                    sumOfConvolution += _coefficient[i] * _InputBuffer[i + j];
                }
                total_Filtered_Output_Signal[j] = sumOfConvolution;
            }
            return total_Filtered_Output_Signal;
        }//end of public static double[] Excute_FIR_Module(double[] _coefficient, int _coefficientNumbers, double[] _InputBuffer)

        /// <summary>
        /// Rotates each (I, Q) pair counter-clockwise by _Dephasing degrees, which is
        /// multiplication by e^(jθ); (1, 0) at 90 becomes (0, 1) up to rounding. Elements are
        /// written into the caller's arrays, so both must already hold at least _dataLength
        /// entries. The angle returned by Get_Phase_Of_Digital_Demodulation uses the same formula
        /// and can be passed here directly.
        /// </summary>
        public static void Make_IQ_Dephasing(short[] _iPoint, short[] _qPoint, int _dataLength, double _Dephasing, ref double[] _iPointAfterDemodulation, ref double[] _qPointAfterDemodulation)
        {
            for (int dataIndex = 0; dataIndex < _dataLength; dataIndex++)
            {
                _iPointAfterDemodulation[dataIndex] = _iPoint[dataIndex] * Math.Cos(2 * Math.PI * _Dephasing / 360) - _qPoint[dataIndex] * Math.Sin(2 * Math.PI * _Dephasing / 360);
                _qPointAfterDemodulation[dataIndex] = _qPoint[dataIndex] * Math.Cos(2 * Math.PI * _Dephasing / 360) + _iPoint[dataIndex] * Math.Sin(2 * Math.PI * _Dephasing / 360);
            }
        }//end of public static void Make_IQ_Dephasing(short[] _iPoint, short[] _qPoint, unit _dataLength, double _Dephasing, ref double[] _iPointAfterDemodulation, ref double[] _qPointAfterDemodulation)

        //Make Tamplete 
        private static double[] Make_Templete_EVM(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double _SamplesDividedBySymbol, double _InitPhase, double _Amplitude)
        {
            // Only MSK fills the table; any other mode returns FFTCaculationPoints zeros.
            double[] _n = new double[DongleParameter.VSA2017.FFTCaculationPoints];

            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.MSK)
            {
                for (int i = 0; i < _n.Length; i++)
                {
                    // The angle i·360/_SamplesDividedBySymbol − _InitPhase is in degrees, one full
                    // cycle every _SamplesDividedBySymbol samples, and ·π/180 converts it to
                    // radians. The 3rd to 11th harmonics are multiplied by 0, so only the
                    // fundamental contributes. With 8 samples per cycle and _InitPhase = 0, the
                    // cosine peaks at i = 0, 8, 16.
                    _n[i] = _Amplitude * 0.765 * (
                                            0.5 //Hann Window
                                            - 0.5 * 0.8105694691387022 * (
                                                            Math.Cos(1 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 1
                                                            + Math.Cos(3 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 0
                                                            + Math.Cos(5 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 0
                                                            + Math.Cos(7 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 0
                                                            + Math.Cos(9 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 0
                                                            + Math.Cos(11 * Math.PI * (i * 360 / _SamplesDividedBySymbol - _InitPhase) / 180) * 0
                                                            )
                                            );
                }
            }

            return _n;
        }//end of private static double[] Make_Templete_EVM(DongleParameter.VSA2017.DemodulationMode _DemodulationMode)
        
        /// <summary>
        /// Averages magnitude over each block of 2·SamplesDividedBySymbol samples, then averages
        /// the block means. Samples that don't fill a whole block are ignored: 10 samples with
        /// SamplesDividedBySymbol = 2 use samples 0–7 and drop 8–9. Fewer samples than one block
        /// give 0/0 = NaN, and SamplesDividedBySymbol = 0 throws on integer division.
        /// </summary>
        private static double Get_Amplitude_Average(Complex[] _iqComplex, int SamplesDividedBySymbol)
        {
            //Variables
            double sum = 0;
            double[] temp = new double[_iqComplex.Length / (SamplesDividedBySymbol * 2)];
            int i = 0;
            //Main
            for (int n = 0; n < _iqComplex.Length / (SamplesDividedBySymbol * 2); n++)
            {
                for (int j = 0; j < SamplesDividedBySymbol * 2; j++)
                    temp[n] += _iqComplex[i++].Magnitude;
                sum += temp[n] / (SamplesDividedBySymbol * 2);
            }
            return sum / temp.Length;
        }//end of private static double Get_Amplitude_Average(Complex[] _iqComplex)
        //EVM formula : https://en.wikipedia.org/wiki/Error_vector_and_origin_offset

        private static double EVM_Formula(Complex _iqComplex, double _ReferenceAmplitude, double _PhaseOfConstellation)
        {
            // Euclidean distance from the sample to the ideal point at radius _ReferenceAmplitude
            // and angle _PhaseOfConstellation degrees. For 1+1j with radius √2 at 45°, the ideal
            // point is 1+1j and the distance is 0.
            return Math.Sqrt(Math.Pow(_iqComplex.Real - _ReferenceAmplitude * Math.Cos(2 * Math.PI * _PhaseOfConstellation / 360), 2)
                   + Math.Pow(_iqComplex.Imaginary - _ReferenceAmplitude * Math.Sin(2 * Math.PI * _PhaseOfConstellation / 360), 2));
        }//end of private static double EVM_Dephasing_Formula(Complex _iqComplex, double _ReferenceAmplitude, double _PhaseOfConstellation)

        /// <summary>
        /// Ideal angles in degrees: 45° + k·90° for MSK, GMSK and QPSK; 0° and 180° for BPSK; k·45°
        /// for 8PSK. Any other mode, such as AM, gets null, and the EVM routines that index the
        /// result would throw.
        /// </summary>
        private static double[] Get_Constellation_Phase(DongleParameter.VSA2017.DemodulationMode _DemodulationMode)
        {
            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.MSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.GMSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.QPSK)
            {
                return new double[4] { 45, 45 + 90 * 1, 45 + 90 * 2, 45 + 90 * 3 };
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.BPSK)
            {
                return new double[2] { 0, 0 + 180 * 1 };
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode._8PSK)
            {
                return new double[8] { 0, 0 + 45 * 1, 0 + 45 * 2, 0 + 45 * 3, 0 + 45 * 4, 0 + 45 * 5, 0 + 45 * 6, 0 + 45 * 7 };
            }
            else
            {
                return null;
            }

        }//end of private static double[] Get_Constellation_Phase(DongleParameter.VSA2017.DemodulationMode _DemodulationMode)

        /// <summary>
        /// Radius of the ideal points: the mean magnitude for MSK, BPSK, QPSK and 8PSK, or 0.95
        /// times the peak for GMSK. Any other mode gets NaN, which makes every distance NaN.
        /// </summary>
        private static double Get_Reference_Amplitude(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, Complex[] _iqComplex)
        {
            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.MSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.BPSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.QPSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode._8PSK)
            {
                return Get_Amplitude_Average(_iqComplex);//幅值不能直接求Mean，Test
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.GMSK)
            {
                return Get_Amplitude_Max(_iqComplex) * 0.95;
            }
            else
            {
                return double.NaN;
            }
        }//end of private static double Get_Reference_Amplitude(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, Complex[] _iqComplex)

        /// <summary>
        /// Same split as the overload above, except that the mean is the block-wise average.
        /// </summary>
        private static double Get_Reference_Amplitude(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, Complex[] _iqComplex, int SamplesDividedBySymbol)
        {
            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.MSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.BPSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.QPSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode._8PSK)
            {
                return Get_Amplitude_Average(_iqComplex, SamplesDividedBySymbol);//幅值不能直接求Mean，Test
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.GMSK)
            {
                return Get_Amplitude_Max(_iqComplex) * 0.95;
            }
            else
            {
                return double.NaN;
            }
        }//end of private static double Get_Reference_Amplitude(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, Complex[] _iqComplex)

        /// <summary>
        /// Scan range as {start, end} in degrees, end excluded. Each end equals the spacing of the
        /// matching Get_Constellation_Phase points (90°, 180°, 45°), because rotating by one full
        /// spacing maps the constellation onto itself and would only repeat earlier trials.
        /// Unlisted modes keep the 0–90 default.
        /// </summary>
        private static double[] Get_Phase_Range_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode)
        {
            double[] _returnValue = new double[2] { 0.0, 90.0 };

            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.MSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.GMSK ||
                _DemodulationMode == DongleParameter.VSA2017.DemodulationMode.QPSK)
            {
                _returnValue[0] = 0.0;
                _returnValue[1] = 90.0;
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.BPSK)
            {
                _returnValue[0] = 0.0;
                _returnValue[1] = 180.0;
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode._8PSK)
            {
                _returnValue[0] = 0.0;
                _returnValue[1] = 45.0;
            }
            return _returnValue;
        }//end of private static double[] Get_Phase_Range_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double _iRange)

        /// <summary>
        /// Computes each sample's distance to its nearest ideal point, then sums only the local
        /// dips of that curve. This sum is the score of one trial rotation in the phase search.
        /// </summary>
        private static double Calculate_EVM_Minimum_Sum(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double[] _iPoint, double[] _qPoint, int _dataLength, double _ReferenceAmplitude)
        {
            //Variables
            Complex[] complexArray = Make_IQ_Complex(_iPoint, _qPoint, _dataLength);
            double[] phaseOfConstellation = Get_Constellation_Phase(_DemodulationMode);
            double[] EVMArray = new double[complexArray.Length];
            double minimumOfEVMSum = 0;
            //Main
            for (int dataIndex = EVMArray.GetLowerBound(0); dataIndex < EVMArray.GetLength(0); dataIndex++)
            {
                // Starting at double.MaxValue lets the first distance replace it, so after the
                // inner loop each entry holds the distance to the nearest ideal point.
                EVMArray[dataIndex] = double.MaxValue;
                for (int phaseIndex = phaseOfConstellation.GetLowerBound(0); phaseIndex < phaseOfConstellation.GetLength(0); phaseIndex++)
                {
                    double currentEVM = EVM_Formula(complexArray[dataIndex], _ReferenceAmplitude, phaseOfConstellation[phaseIndex]);
                    EVMArray[dataIndex] = Math.Min(currentEVM, EVMArray[dataIndex]);
                }

                // From the third sample on, the previous sample counts as a dip when it is
                // strictly below both neighbours, so with distances 3, 1, 2 the 1 is added. Equal
                // neighbours never count, and the first and last samples are never dips.
                if (dataIndex != EVMArray.GetLowerBound(0) && dataIndex != EVMArray.GetLowerBound(0) + 1)
                {
                    if (EVMArray[dataIndex] > EVMArray[dataIndex - 1] && EVMArray[dataIndex - 1] < EVMArray[dataIndex - 2])
                    {
                        minimumOfEVMSum += EVMArray[dataIndex - 1];
                    }
                }
            }
            return minimumOfEVMSum;
        }//end of private static double Calculate_EVM_Minimum_Sum(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double[] _iPoint, double[] _qPoint, int _dataLength, double _ReferenceAmplitude)

        /// <summary>
        /// Performs the same per-sample search but keeps the results in the caller's arrays:
        /// distances in _EVM, dip flags in _MinimumOfEVM, and the single reference radius repeated
        /// in _ReferenceAmplitudeArray. The loop length comes from _EVM, so the other arrays must
        /// be at least as long.
        /// </summary>
        private static void Calculate_EVM(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, Complex[] _iqComplex, double[] _PhaseOfConstellation, ref double[] _EVM, ref bool[] _MinimumOfEVM, ref double[] _ReferenceAmplitudeArray)
        {
            //Pre-Variables
            double referenceAmplitude = Get_Reference_Amplitude(_DemodulationMode, _iqComplex);

            //Main
            for (int dataIndex = _EVM.GetLowerBound(0); dataIndex < _EVM.GetLength(0); dataIndex++)
            {
                _EVM[dataIndex] = double.MaxValue;
                _MinimumOfEVM[dataIndex] = false;
                _ReferenceAmplitudeArray[dataIndex] = referenceAmplitude;

                for (int phaseIndex = _PhaseOfConstellation.GetLowerBound(0); phaseIndex < _PhaseOfConstellation.GetLength(0); phaseIndex++)
                {
                    double currentEVM = EVM_Formula(_iqComplex[dataIndex], referenceAmplitude, _PhaseOfConstellation[phaseIndex]);
                    _EVM[dataIndex] = Math.Min(currentEVM, _EVM[dataIndex]);
                }

                if (dataIndex != _EVM.GetLowerBound(0) && dataIndex != _EVM.GetLowerBound(0) + 1)
                {
                    if (_EVM[dataIndex] > _EVM[dataIndex - 1] && _EVM[dataIndex - 1] < _EVM[dataIndex - 2])
                    {
                        _MinimumOfEVM[dataIndex - 1] = true;
                    }
                }
            }
        }//end of private static void Calculate_EVM(Complex[] _iqComplex, double[] _PhaseOfConstellation, ref double[] _EVM, ref bool[] _MinimumOfEVM)

        /// <summary>
        /// Builds Complex samples from the first _dataLength I/Q values and looks up the mode's
        /// angles. It then fills the caller's preallocated arrays through the private overload.
        /// </summary>
        public static void Calculate_EVM(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double[] _iPoint, double[] _qPoint, int _dataLength, ref double[] _EVM, ref bool[] _MinimumOfEVM, ref double[] _ReferenceAmplitudeArray)
        {
            Complex[] complexArray = Make_IQ_Complex(_iPoint, _qPoint, _dataLength);
            double[] phaseOfConstellation = Get_Constellation_Phase(_DemodulationMode);

            Calculate_EVM(_DemodulationMode, complexArray, phaseOfConstellation, ref _EVM, ref _MinimumOfEVM, ref _ReferenceAmplitudeArray);
        }//end of public static void Calculate_EVM(Complex[] _iqComplex, double[] _PhaseOfConstellation, ref double[] _EVM)

        /// <summary>
        /// Tries each whole-degree angle in the mode's range, rotates every sample by it, and
        /// scores it with Calculate_EVM_Minimum_Sum. The lowest score wins, and the earliest angle
        /// wins ties; BPSK, for example, tries 0 to 179. If no score is below double.MaxValue, as
        /// when all scores are NaN, the result stays 0.
        /// </summary>
        public static double Get_Phase_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, short[] _iPoint, short[] _qPoint, int _dataLength)
        {
            //Variables
            Complex[] complexArray = Make_IQ_Complex(_iPoint, _qPoint, _dataLength);
            // Computed once, before any rotation, because rotation leaves magnitudes and therefore
            // the mean and peak unchanged.
            double referenceAmplitude = Get_Reference_Amplitude(_DemodulationMode, complexArray);
            double minimumEVM = double.MaxValue;
            double returnValue = 0;
            double[] iPointAfterDephasing = new double[_dataLength];
            double[] qPointAfterDephasing = new double[_dataLength];

            //Main
            double[] phaseScanRange = Get_Phase_Range_Of_Digital_Demodulation(_DemodulationMode);
            for (double phaseScan = phaseScanRange[0]; phaseScan < phaseScanRange[1]; phaseScan++)//phase offset process, phaseScanRange: 0 ~ 90 deg
            {
                for (int iqIndex = 0; iqIndex < _dataLength; iqIndex++)
                {
                    iPointAfterDephasing[iqIndex] = _iPoint[iqIndex] * Math.Cos(2 * Math.PI * phaseScan / 360) - _qPoint[iqIndex] * Math.Sin(2 * Math.PI * phaseScan / 360);
                    qPointAfterDephasing[iqIndex] = _qPoint[iqIndex] * Math.Cos(2 * Math.PI * phaseScan / 360) + _iPoint[iqIndex] * Math.Sin(2 * Math.PI * phaseScan / 360);
                }

                double currentEVM = Calculate_EVM_Minimum_Sum(_DemodulationMode, iPointAfterDephasing, qPointAfterDephasing, _dataLength, referenceAmplitude);

                if (currentEVM < minimumEVM) //find the minimum
                {
                    minimumEVM = currentEVM;
                    returnValue = phaseScan;
                }
            }
            return returnValue;
        }//end of private static double Get_Phase_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, short[] _iPoint, short[] _qPoint, int _dataLength)

        /// <summary>
        /// Same search as the overload above; only the reference radius differs, coming from the
        /// block-wise average.
        /// </summary>
        public static double Get_Phase_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, short[] _iPoint, short[] _qPoint, int _dataLength, int SamplesDividedBySymbol)
        {
            //Variables
            Complex[] complexArray = Make_IQ_Complex(_iPoint, _qPoint, _dataLength);
            double referenceAmplitude = Get_Reference_Amplitude(_DemodulationMode, complexArray, SamplesDividedBySymbol);
            double minimumEVM = double.MaxValue;
            double returnValue = 0;
            double[] iPointAfterDephasing = new double[_dataLength];
            double[] qPointAfterDephasing = new double[_dataLength];

            //Main
            double[] phaseScanRange = Get_Phase_Range_Of_Digital_Demodulation(_DemodulationMode);
            for (double phaseScan = phaseScanRange[0]; phaseScan < phaseScanRange[1]; phaseScan++)//phase offset process, phaseScanRange: 0 ~ 90 deg
            {
                for (int iqIndex = 0; iqIndex < _dataLength; iqIndex++)
                {
                    iPointAfterDephasing[iqIndex] = _iPoint[iqIndex] * Math.Cos(2 * Math.PI * phaseScan / 360) - _qPoint[iqIndex] * Math.Sin(2 * Math.PI * phaseScan / 360);
                    qPointAfterDephasing[iqIndex] = _qPoint[iqIndex] * Math.Cos(2 * Math.PI * phaseScan / 360) + _iPoint[iqIndex] * Math.Sin(2 * Math.PI * phaseScan / 360);
                }

                double currentEVM = Calculate_EVM_Minimum_Sum(_DemodulationMode, iPointAfterDephasing, qPointAfterDephasing, _dataLength, referenceAmplitude);

                if (currentEVM < minimumEVM) //find the minimum
                {
                    minimumEVM = currentEVM;
                    returnValue = phaseScan;
                }
            }
            return returnValue;
        }//end of private static double Get_Phase_Of_Digital_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, short[] _iPoint, short[] _qPoint, int _dataLength)

        /// <summary>
        /// AM returns each sample's magnitude, PM its angle in degrees (Phase lies in −π..π) scaled
        /// by 1.29, and FM the angle between consecutive samples. Other modes return null.
        /// </summary>
        public static double[] Excute_Analog_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double[] _iPoint, double[] _qPoint, int _dataLength)
        {
            //Variables
            Complex[] complexArray = Make_IQ_Complex(_iPoint, _qPoint, _dataLength);
            double[] returnValue = null;

            //Main
            if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.AM)
            {
                returnValue = new double[_dataLength];
                for (int dataIndex = 0; dataIndex < _dataLength; dataIndex++)
                {
                    returnValue[dataIndex] = complexArray[dataIndex].Magnitude;
                }
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.PM)
            {
                returnValue = new double[_dataLength];
                for (int dataIndex = 0; dataIndex < _dataLength; dataIndex++)
                {
                    returnValue[dataIndex] = complexArray[dataIndex].Phase * 1.29 * 180 / Math.PI;
                }
            }
            else if (_DemodulationMode == DongleParameter.VSA2017.DemodulationMode.FM)
            {
                // FM yields one value fewer than the input; a _dataLength of 0 gives a negative
                // size and throws.
                returnValue = new double[_dataLength - 1];
                for (int dataIndex = 0; dataIndex < _dataLength - 1; dataIndex++)
                {
                    // The numerator is the cross product and the denominator the dot product of
                    // consecutive (I, Q) vectors, so the ratio is the tangent of the phase step.
                    // Math.Atan keeps results within ±π/2, and a zero dot product gives ±π/2.
                    returnValue[dataIndex] = (CoefficientOfFMDemodulation) * Math.Atan((_iPoint[dataIndex] * _qPoint[dataIndex + 1] - _iPoint[dataIndex + 1] * _qPoint[dataIndex])
                                                      / (_iPoint[dataIndex] * _iPoint[dataIndex + 1] + _qPoint[dataIndex + 1] * _qPoint[dataIndex]));
                }
            }

            return returnValue;
        }//end of public static double[] Excute_Analog_Demodulation(DongleParameter.VSA2017.DemodulationMode _DemodulationMode, double[] _iPoint, double[] _qPoint, int _dataLength)

        /// <summary>
        /// 51 taps mirrored about the centre tap at index 25. Excute_FIR_Module, which doesn't
        /// reverse coefficients, therefore gives the same result as a true convolution with this
        /// table.
        /// </summary>
        public static double[] AnalogDemodulationFIRCoefficient = new double[] {
        0.0000000000,
        0.0000976190,
        0.0002865079,
        0.0004698413,
        0.0004460317,
        0.0000000000,
       -0.0009230159,
       -0.0020484127,
       -0.0027452381,
       -0.0022301587,
        0.0000000000,
        0.0036753968,
        0.0074960317,
        0.0093595238,
        0.0071698413,
        0.0000000000,
       -0.0108769841,
       -0.0216571429,
       -0.0267611111,
       -0.0206317460,
        0.0000000000,
        0.0342595238,
        0.0765611111,
        0.1177555556,
        0.1477515873,
        0.1587301587,
        0.1477515873,
        0.1177555556,
        0.0765611111,
        0.0342595238,
        0.0000000000,
       -0.0206317460,
       -0.0267611111,
       -0.0216571429,
       -0.0108769841,
        0.0000000000,
        0.0071698413,
        0.0093595238,
        0.0074960317,
        0.0036753968,
        0.0000000000,
       -0.0022301587,
       -0.0027452381,
       -0.0020484127,
       -0.0009230159,
        0.0000000000,
        0.0004460317,
        0.0004698413,
        0.0002865079,
        0.0000976190,
        0.0000000000
        };
        /// <summary>
        /// Multiplies every FM output. It starts at 0.0, so FM results are zero, or NaN where the
        /// angle is NaN, until a caller sets it.
        /// </summary>
        public static double CoefficientOfFMDemodulation = 0.0;
    }
}
