using System;
using NAudio.Wave;

namespace VCapStream
{
	/// <summary>
	/// Plays the chosen ring tone over and over on the sound output until disposed. RingToneNone
	/// plays nothing.
	/// </summary>
	public class CRingTone : IDisposable
	{
		private const int SAMPLE_RATE = 8000;

		//	Each tone: pairs of (frequency in Hz, length in ms), 0 Hz being silence.
		private static readonly int[][] m_Tones = new int[][]
		{
			new int[] { },
			new int[] { 2000, 150, 0, 100, 2000, 150, 0, 800 },								//	pee-pee
			new int[] { 2000, 200, 1000, 200, 0, 800 },											//	pee-poo
			new int[] { 1600, 120, 1200, 120, 1400, 120, 1000, 120, 0, 700 },					//	pi-po-pa-po
			new int[] { 1800, 40, 1400, 40, 1800, 40, 1400, 40, 1800, 40, 1400, 40, 0, 500 },	//	piro-piro
		};

		private WaveOut m_WaveOut;

		public CRingTone(eRingTone tone)
		{
			m_WaveOut = null;
			if ((tone <= eRingTone.RingToneNone) || (eRingTone.RingToneNum <= tone)) {
				return;
			}
			m_WaveOut = new WaveOut();
			m_WaveOut.Init(new ToneProvider(m_Tones[(int)tone]));
			m_WaveOut.Play();
		}

		public void Dispose()
		{
			if (m_WaveOut != null) {
				m_WaveOut.Stop();
				m_WaveOut.Dispose();
				m_WaveOut = null;
			}
		}

		//	Endless 16-bit mono samples of one tone pattern.
		private class ToneProvider : IWaveProvider
		{
			private int[] m_Pattern;
			private long m_lPos;
			private int m_nCycle;

			public ToneProvider(int[] pattern)
			{
				m_Pattern = pattern;
				m_lPos = 0;
				m_nCycle = 0;
				for (int i = 1; i < pattern.Length; i += 2) {
					m_nCycle += pattern[i] * SAMPLE_RATE / 1000;
				}
			}

			public WaveFormat WaveFormat
			{
				get { return new WaveFormat(SAMPLE_RATE, 16, 1); }
			}

			public int Read(byte[] buffer, int offset, int count)
			{
				for (int n = 0; n + 1 < count; n += 2, m_lPos++) {
					int pos = (int)(m_lPos % m_nCycle);
					int freq = 0;
					for (int i = 0; i < m_Pattern.Length; i += 2) {
						int len = m_Pattern[i + 1] * SAMPLE_RATE / 1000;
						if (pos < len) {
							freq = m_Pattern[i];
							break;
						}
						pos -= len;
					}
					short val = (short)(8000 * Math.Sin(2 * Math.PI * freq * m_lPos / SAMPLE_RATE));
					buffer[offset + n] = (byte)val;
					buffer[offset + n + 1] = (byte)(val >> 8);
				}
				return count & ~1;
			}
		}
	}
}
