/*
 * Drives a beat LED from the level of the default recording device. Once started, a 10 ms timer
 * samples the peak meter and turns the LED on when the level rises and off when it falls. bLedOn
 * records the last state sent through BeatGpioCtrl, so a GPIO call is made only when that state
 * changes. StartBeatWork starts or stops the sampling, while BeatCtrl stops it and sets the LED by
 * hand.
 */
using System;
using System.Runtime.InteropServices;
using NAudio.CoreAudioApi;
using System.Timers;

namespace LedLib2
{
	public class BeatObject
	{
		private Timer ChkAudioDevTimer = new Timer();
		private Timer BeatTimer = new Timer();
		/// <summary>
		/// Counts consecutive silent samples; any non-zero reading resets it.
		/// </summary>
		private int iCount = 0;
		/// <summary>
		/// Previous non-zero level (0-1000), compared with each new sample.
		/// </summary>
		private int ibefore = 0;

		public bool bBeatWorking { get; private set; }
		private bool bLedOn = false;


		public BeatObject()
		{
			bBeatWorking = false;

			ChkAudioDevTimer.Elapsed += new ElapsedEventHandler(ChkAudioDevTimer_Tick);
			ChkAudioDevTimer.Interval = 3000;

			BeatTimer.Elapsed += new ElapsedEventHandler(BeatTimer_Tick);
			BeatTimer.Interval = 10;
		}

		/// <summary>
		/// 目前(2016/04/01)Beat頻率通訊速率十分慢，所以不能邊拉拔邊使用否則會誤以為失效(msg_503)，
		/// BeatCtrl()會影響到所以(msg_204)。
		/// </summary>
		public void BeatCtrl(int iCtrl)
		{
			//如果Beat啟動，則停止音頻偵測
			if (this.BeatTimer.Enabled == true)
			{
				this.BeatTimer.Stop();
				this.bBeatWorking = false;
                this.bLedOn = false;
				LogFile.wrLog("[msg_748]: BeatCtrl(), Stop BeatTimer.", false);
			}

			// Only 1 means on; any other value records the LED as off before that value is sent to
			// the GPIO.
			this.bLedOn = iCtrl == 1 ? true : false;
            bool bStatus = LED_V4.InvkSMBCtrl.BeatGpioCtrl(iCtrl);
        }



		public void StartBeatWork(bool bStart)
		{
			//Beat 開始
			if (bStart == true)
			{
				// Clearing the previous level makes the first non-zero sample count as a rise, so
				// the LED lights.
				this.iCount = 0;
				this.ibefore = 0;
				if (!this.BeatTimer.Enabled)
				{
					//20150605：audio設定頁停止時，偶爾會誤將BeatTimer開啟。
					bBeatWorking = true;
					this.BeatTimer.Start();
				}
			}
			else//停止
			{
				if (this.BeatTimer.Enabled)
				{
					this.bBeatWorking = false;
					this.BeatTimer.Stop();
					// Forces the LED off so it doesn't stay lit after sampling ends.
					LED_V4.InvkSMBCtrl.BeatGpioCtrl(0);
					this.bLedOn = false;
				}
			}
		}

		private void BeatWork()
		{
			int iDelta = 0;
			int iAudioVol = 0;
			MMDevice device = null;

			//203_101_LIB_BEAT_檢查BEAT開啟
			//203_102_LIB_BEAT_檢查Audio裝置存在與否
			//203_103_LIB_BEAT_接收Audio device的音量數值
			//203_104_LIB_BEAT_計算主音量與64的差異
			//203_105_LIB_BEAT_控制LED條的燈光

			//檢查Beat是否開啟
			if (!this.bBeatWorking)
			{
				return;
			}

			try
			{
				MMDeviceEnumerator dc = new MMDeviceEnumerator();

				//defalut audio in
				device = dc.GetDefaultAudioEndpoint(DataFlow.Capture, Role.Multimedia);
				if (device != null)
				{
					//取得0-1000的相對數值
					iAudioVol = (int)(device.AudioMeterInformation.MasterPeakValue * 1000);
				}
			}
			catch (Exception ex)
			{
				LogFile.wrLog("[ex594]: " + ex.Message, false);
			}

			// A zero reading, including one from a failed or missing device, counts as silence
			// rather than a fall.
			if (iAudioVol != 0)
			{
				//比較差異
				iDelta = this.ibefore - iAudioVol;

				//控制Led條
				//有異動
				if (iDelta < 0)
				{
					// Example: a previous level of 200 and a current level of 350 give a delta of
					// -150, which is a rise and lights the LED; a later reading of 120 gives a
					// delta of 230, which is a fall and turns it off.
					this.iCount = 0;
					//符合lamp亮的條件，而且要在前次沒亮地狀態
					if (Math.Abs(iDelta) > 0 && this.bLedOn == false)
					{
						this.bLedOn = true;
						LED_V4.InvkSMBCtrl.BeatGpioCtrl(1);
					}
				}
				else if (iDelta > 0)
				{
					this.iCount = 0;
					//符合lamp亮的條件，而且要在前次沒亮地狀態
					if (Math.Abs(iDelta) > 0 && this.bLedOn == true)
					{
						this.bLedOn = false;
						LED_V4.InvkSMBCtrl.BeatGpioCtrl(0);
					}
				}

				//記錄最後數值
				this.ibefore = iAudioVol;
			}
			else if (this.iCount == 3 && this.bLedOn == true)//lamp有開啟而且count3次都沒有音量值則敝閉
			{
				//如果某特定audio device沒有音量，則關閉sine
				//這現象的發生在自連接USB 耳機換了新麥克風。所有聲音不能輸出，所以backgroud持續沒有音量，系統會誤以為是關閉beat。
				this.bLedOn = false;
				// Reached on the fourth zero reading in a row, because the first three only raise
				// iCount from 0 to 3.
				LED_V4.InvkSMBCtrl.BeatGpioCtrl(0);
			}
			else
			{
				this.iCount++;
			}
		}


		private void ChkAudioDevTimer_Tick(object sender, EventArgs e)
		{
		}


		private void BeatTimer_Tick(object sender, EventArgs e)
		{
			BeatWork();
		}
	}
}
