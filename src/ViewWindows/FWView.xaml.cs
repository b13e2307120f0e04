/*
 * Builds query and set command frames for the device chosen at construction, sends them through
 * CANProcess, and decodes reply frames into a shared FWData object that the panel's controls are
 * bound to. Each button handler turns a command code and an optional big-endian payload into a
 * frame with Construct_FW_Send_Command_CAN_Channel. Incoming bytes are appended by
 * Receive_CAN_Data_FW to a per-view queue, which CAN_Data_Process_FW scans for complete frames
 * with a valid checksum. Each good frame goes to DataDisplayAndSave_FW, which scales its fields,
 * writes them into fwData on the UI thread, then starts a background thread that hands fwData to
 * the file saver matching selectFWIDNum. The mutex guarding the queue is static, so every instance
 * of this view shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using ALMENEX.DataClass;
using ALMENEX.FlyoutWindows;

namespace ALMENEX.ViewWindows
{
	/// <summary>
	/// FWView.xaml 的交互逻辑
	/// </summary>
	public partial class FWView : UserControl
	{
		/// <summary>
		/// The select argument picks one of four devices; its value is kept only as the node id in
		/// selectFWIDNum, which every send uses and which the decoder maps back to a saver.
		/// </summary>
		public FWView(int select)
		{
			InitializeComponent();

			// Maps 1..4 to ids 61..64; any other value, such as 0 or 5, falls back to 61, so the
			// view always has a usable id.
			switch (select)
			{
				case 1:
					selectFWIDNum = 61;
					break;
				case 2:
					selectFWIDNum = 62;
					break;
				case 3:
					selectFWIDNum = 63;
					break;
				case 4:
					selectFWIDNum = 64;
					break;
				default:
					selectFWIDNum = 61;
					break;
			}

			// Every display and input control gets the same fwData instance, so values written by
			// the decoder appear in the panel, and the set handlers read the SetWorkmode,
			// SetSpeed, SetCurrent and SetMoment values from the same object.
			FWWorkModeTextBox.DataContext = fwData;
			FWCurrentTextBox.DataContext = fwData;
			FWMomentTextBox.DataContext = fwData;
			FWSpeedTextBox.DataContext = fwData;
			FWTemperatureTextBox.DataContext = fwData;

			FWSerialNumTextBox.DataContext = fwData;
			FWProductTimeTextBox.DataContext = fwData;
			FWStartCounterTextBox.DataContext = fwData;
			FWWorktimeTextBox.DataContext = fwData;

			CAMPhotoModeComboBox.DataContext = fwData;

			FWSetSpeedTextBox.DataContext = fwData;
			FWSetCurrentTextBox.DataContext = fwData;
			FWSetMomentTextBox.DataContext = fwData;
		}

		/// <summary>
		/// Counts button presses on a badge from 1 to 99; the press after 99 clears the badge to
		/// null, and the next press starts again at 1, because a null or empty badge is first
		/// treated as 0.
		/// </summary>
		private void BadgeControl_Count(Badged badgedControl)
		{
			if (badgedControl.Badge == null || badgedControl.Badge.Equals(""))
			{
				badgedControl.Badge = 0;
			}
			// Badge is an object, so it is parsed back from its string form before adding 1; for
			// example a badge showing 7 becomes 8.
			int badgeNum = int.Parse(badgedControl.Badge.ToString()) + 1;
			badgedControl.Badge = badgeNum < 100 ? badgeNum : (object)null;
		}

		/// <summary>
		/// Each query handler follows the same path: bump its badge, build a frame with no payload,
		/// and send it with a tag used as a label for the send.
		/// </summary>
		private void Get_FWWorkMode_Data_Click(object sender, RoutedEventArgs e)
		{
			// The badge update is queued with BeginInvoke rather than run inline, so the frame is
			// built and sent without waiting for the UI update.
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWWorkModeBadge);
			}));

			// Only a placeholder; the builder replaces it through the ref argument with an array
			// of the exact frame size.
			byte[] sendCommandBytes = new byte[] { };
			// With no payload the frame is 6 bytes: two head bytes, a length of 2, the command
			// code and a checksum equal to the command code.
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_WORK_MODE, null, 0, ref sendCommandBytes);

			// Query commands pass 3 as the first argument, while the set and clear handlers below
			// pass 0.
			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取工作模式");
		}

		private void Get_FWCurrent_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWCurrentBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_CURRENT, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取电流大小");
		}

		private void Get_FWMoment_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWMomentBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_MOMENT, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取输出力矩");
		}

		private void Get_FWSpeed_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWSpeedBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_SPEED, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取转速");
		}

		private void Get_FWTemperature_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWTemperatureBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_TEMPERATURE, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取温度");
		}

		/// <summary>
		/// Requests all five live values in one reply, which DataDisplayAndSave_FW decodes from a
		/// 10-byte payload.
		/// </summary>
		private void Get_FWAllWorkState_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWAllWorkStateBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_WORK_STATE, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取工作状态");
		}

		/// <summary>
		/// Requests the serial number, production date, start count and working time, decoded from
		/// a 10-byte payload.
		/// </summary>
		private void Get_SystemInfo_Data_Click(object sender, RoutedEventArgs e)
		{
			Dispatcher.BeginInvoke((Action)(() =>
			{
				BadgeControl_Count(FWSystemInfoBadge);
			}));

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.GET_SYSTEM_DATA, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(3, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "FW-获取系统遥测");
		}

		/// <summary>
		/// Set handlers send a 2-byte big-endian payload built from the matching Set value in
		/// fwData, and no badge is updated.
		/// </summary>
		private void Button_Set_Workmode_FW_Click(object sender, RoutedEventArgs e)
		{
			byte[] dataBytes = new byte[2];
			int workmode = fwData.SetWorkmode;

			// Only the low 16 bits of the int are sent; for example mode 3 becomes 0x00 0x03.
			dataBytes[0] = (byte)(workmode >> 8);
			dataBytes[1] = (byte)workmode;

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.SET_WORK_MODE, dataBytes,
				(uint)dataBytes.Length, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(0, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "设置工作模式");
		}

		private void Button_Set_Speed_FW_Click(object sender, RoutedEventArgs e)
		{
			byte[] dataBytes = new byte[2];
			// The speed is cast straight to 16 bits with no scaling; 1000 becomes 0x03 0xE8.
			UInt16 udouSpeed = (UInt16)fwData.SetSpeed;

			dataBytes[0] = (byte)(udouSpeed >> 8);
			dataBytes[1] = (byte)udouSpeed;

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.SET_SPEED, dataBytes,
				(uint)dataBytes.Length, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(0, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "设置转速");
		}

		private void Button_Set_Current_FW_Click(object sender, RoutedEventArgs e)
		{
			byte[] dataBytes = new byte[2];
			// Current is sent in 0.25 steps, the same scale the decoder uses; 2.0 becomes 8. The
			// cast truncates, so 1.3 becomes 5.2 and is sent as 5.
			UInt16 udouCurrent = (UInt16)(fwData.SetCurrent / 0.25);

			dataBytes[0] = (byte)(udouCurrent >> 8);
			dataBytes[1] = (byte)udouCurrent;

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.SET_CURRENT, dataBytes,
				(uint)dataBytes.Length, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(0, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "设置电流");
		}

		private void Button_Set_Moment_FW_Click(object sender, RoutedEventArgs e)
		{
			byte[] dataBytes = new byte[2];
			// 1.5 becomes 1500 counts. Fractions of a count are rounded to the nearest count.
			UInt16 udouMoment = (UInt16)Math.Round(fwData.SetMoment / 0.001);

			// High byte first, matching the byte order the decoder expects in replies.
			dataBytes[0] = (byte)(udouMoment >> 8);
			dataBytes[1] = (byte)udouMoment;

			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.SET_MOMENT, dataBytes,
				(uint)dataBytes.Length, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(0, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "设置力矩");
		}

		/// <summary>
		/// The clear command carries no payload, so its frame is the 6-byte minimum.
		/// </summary>
		private void Button_Clear_StartNum_FW_Click(object sender, RoutedEventArgs e)
		{
			byte[] sendCommandBytes = new byte[] { };
			uint sendCommandLength = Construct_FW_Send_Command_CAN_Channel(FWView.CLEAR_START_NUM, null, 0, ref sendCommandBytes);

			CANProcess.Send_CAN_Data(0, selectFWIDNum, sendCommandBytes,
				sendCommandLength, "清零启动次数");
		}

		#region 构造和解帧

		/// <summary>
		/// Returns the frame length and replaces sendCommandBytes with the frame. For SET_SPEED
		/// 1000 the payload is 0x03 0xE8, the total is 8, the length field is 0x00 0x04, and the
		/// checksum is 0x03 + 0x03 + 0xE8 = 0xEE, giving H0 H1 00 04 03 03 E8 EE.
		/// </summary>
		public static uint Construct_FW_Send_Command_CAN_Channel(byte commandCode, byte[] commandDataBytes,
			uint commandDataLength, ref byte[] sendCommandBytes)
		{
			// Payload length plus 6 bytes of framing, so an empty payload gives 6 and a 2-byte
			// payload gives 8.
			uint sendCommandLength = commandDataLength + 2 + 2 + 1 + 1; //帧头2字节 + 帧长2字节 + 命令码1字节 + 数据域N字节 + 校验和1字节;
			// A fresh array is allocated each call, so payload slots that are not copied below
			// stay zero.
			sendCommandBytes = new byte[sendCommandLength];

			//构造FrameHead//
			sendCommandBytes[0] = CANProcess.FRAME_HEAD_DATA_FIELD[0];
			sendCommandBytes[1] = CANProcess.FRAME_HEAD_DATA_FIELD[1];

			//构造PackageLength//
			uint udoudatalength = sendCommandLength - 4; //帧头2字节与帧长2字节不计入帧长度内;
			byte[] databytes = new byte[2];
			// The length field is big-endian and counts the command code, the payload and the
			// checksum, which is the same value CAN_Data_Process_FW adds 4 to when it measures a
			// reply.
			databytes[0] = (byte)(udoudatalength >> 8);
			databytes[1] = (byte)(udoudatalength & 0xFF);

			sendCommandBytes[2] = databytes[0];
			sendCommandBytes[3] = databytes[1];

			//构造commandCode//
			sendCommandBytes[4] = commandCode;

			//构造CheckSum//
			byte checkSumByte = commandCode;

			//指令附加数据(若存在)//
			if ((commandDataLength > 0) && (commandDataBytes != null))
			{
				// Copies the payload after the command code at index 5 and adds each byte into the
				// checksum; byte addition wraps modulo 256.
				for (int k = 0; k < commandDataLength; k++)
				{
					checkSumByte += commandDataBytes[k];
					sendCommandBytes[5 + k] = commandDataBytes[k];
				}
			}

			// The checksum always lands in the final slot, directly after the payload.
			sendCommandBytes[sendCommandLength - 1] = checkSumByte;

			return sendCommandLength;
		}

		/// <summary>
		/// Appends the received bytes under the shared mutex, then scans right away, so one call
		/// may decode several frames or none if the data is still partial.
		/// </summary>
		public void Receive_CAN_Data_FW(byte[] receiveBytes, uint receiveLength)
		{
			mutex_CAN_Data_Receive.WaitOne();

			// Only the first receiveLength bytes are queued, so a larger buffer with spare bytes
			// at the end can be passed in.
			for (int k = 0; k < receiveLength; k++)
			{
				receive_Queue_CAN_Data.Enqueue(receiveBytes[k]);
			}

			mutex_CAN_Data_Receive.ReleaseMutex();

			// Scanning runs on the caller's thread after the mutex is released, since the scanner
			// takes the mutex itself for each step.
			CAN_Data_Process_FW();
		}

		/// <summary>
		/// Scans the queue for frames. A leading byte that is not the first head byte is dropped
		/// alone. If the second head byte fails, the first byte is dropped, and the second too
		/// unless it can start a head. A length field below 2 drops one byte, and a partial
		/// frame stops the scan until more data arrives.
		/// </summary>
		public void CAN_Data_Process_FW()
		{
			try
			{
				uint receiveBufferLength = 0;

				mutex_CAN_Data_Receive.WaitOne();
				// Only the count is read here; the loop works from a snapshot and updates this
				// count after each dequeue.
				receiveBufferLength = (uint)receive_Queue_CAN_Data.Count;
				mutex_CAN_Data_Receive.ReleaseMutex();

				// Six bytes is the smallest whole frame, so shorter data waits for the next call.
				while (receiveBufferLength >= 6)
				{
					mutex_CAN_Data_Receive.WaitOne();
					// ToArray copies the queue so header checks and checksum work can run without
					// holding the mutex.
					byte[] receiveBuffer = receive_Queue_CAN_Data.ToArray();
					mutex_CAN_Data_Receive.ReleaseMutex();

					if (receiveBuffer[0] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
					{
						mutex_CAN_Data_Receive.WaitOne();
						receive_Queue_CAN_Data.Dequeue();
						receiveBufferLength = (uint)receive_Queue_CAN_Data.Count;
						mutex_CAN_Data_Receive.ReleaseMutex();

						continue;
					}

					else if (receiveBuffer[1] != CANProcess.FRAME_HEAD_DATA_FIELD[1])
					{
						mutex_CAN_Data_Receive.WaitOne();
						receive_Queue_CAN_Data.Dequeue();
						if (receiveBuffer[1] != CANProcess.FRAME_HEAD_DATA_FIELD[0])
							receive_Queue_CAN_Data.Dequeue();
						receiveBufferLength = (uint)receive_Queue_CAN_Data.Count;
						mutex_CAN_Data_Receive.ReleaseMutex();
						continue;
					}

					// Big-endian length covering the command code, the payload and the checksum;
					// the full frame is this value plus the 4 head and length bytes.
					UInt32 realFrameLength = (UInt32)(((UInt32)(receiveBuffer[2] << 8)) |
											 ((UInt32)receiveBuffer[3]));

					if (realFrameLength < 2)
					{
						mutex_CAN_Data_Receive.WaitOne();
						receive_Queue_CAN_Data.Dequeue();
						receiveBufferLength = (uint)receive_Queue_CAN_Data.Count;
						mutex_CAN_Data_Receive.ReleaseMutex();
						continue;
					}

					// Leaves the queue untouched when the frame is incomplete; for example a
					// length of 4 needs 8 queued bytes.
					if (realFrameLength + 4 > receiveBufferLength)
					{
						break;
					}
					else
					{
						// With a length of 4 the command is at index 4, the payload at indexes 5
						// and 6, and the checksum at index 7, which is realFrameLength + 3.
						byte commandCodeByte = receiveBuffer[4];
						byte checksumByte = commandCodeByte;

						// Sums the command code and the payload with wrapping byte addition, the
						// same rule the builder uses.
						for (int k = 0; k < realFrameLength - 2; k++)
							checksumByte += receiveBuffer[5 + k];

						if (checksumByte == receiveBuffer[realFrameLength + 3])
						{
							// The payload is realFrameLength minus the command byte and the
							// checksum byte.
							byte[] commandValidData = new byte[realFrameLength - 2];
							Array.Copy(receiveBuffer, 5, commandValidData, 0, realFrameLength - 2);

							DataDisplayAndSave_FW(commandCodeByte, commandValidData, realFrameLength - 2);
						}

						// The whole frame is removed whether or not the checksum matched, so a
						// corrupt frame is dropped and scanning continues after it.
						mutex_CAN_Data_Receive.WaitOne();
						for (int k = 0; k < (realFrameLength + 4); k++)
							receive_Queue_CAN_Data.Dequeue();
						receiveBufferLength = (uint)receive_Queue_CAN_Data.Count;
						mutex_CAN_Data_Receive.ReleaseMutex();
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception in the scan is reported through a message box on the main window,
				// and the scan stops for this call.
				var settings = new MetroDialogSettings()
				{
					AffirmativeButtonText = "OK",
					ColorScheme = MetroDialogColorScheme.Theme
				};

				MainWindow.thisMainWindow.ShowMetroMessageBox("错误", ex.Message, settings);
			}
		}

		/// <summary>
		/// Dispatches on the command code; each case checks the exact payload length and ignores
		/// frames that do not match, decodes big-endian fields, writes fwData on the UI thread,
		/// then starts a save thread. Codes it does not list, including the set codes, are ignored.
		/// </summary>
		private void DataDisplayAndSave_FW(byte commandCodeByte, byte[] commandValidData, uint dataLength)
		{
			switch (commandCodeByte)
			{
				case GET_WORK_MODE:
					{
						if (dataLength != WORK_MODE_RESPONSE_LENGTH)
							break;

						// Two bytes, high first; 0x00 0x02 gives 2.
						UInt16 temp = (UInt16)(((UInt16)(commandValidData[0] << 8)) | ((UInt16)commandValidData[1]));

						string strWorkmode = null;

						switch(temp)
						{
							case 0:
								strWorkmode = "热待机模式";
								break;
							case 1:
								strWorkmode = "电流模式";
								break;
							case 2:
								strWorkmode = "力矩模式";
								break;
							case 3:
								strWorkmode = "转速模式";
								break;
							default:
								strWorkmode = "其他";
								break;
						}

						// The raw code is appended to the label, so 2 shows the mode-2 label
						// followed by 2, and an unknown code such as 9 shows the fallback label
						// followed by 9.
						strWorkmode += temp;

						// Invoke is synchronous, so fwData already holds the new value before the
						// save thread below reads it.
						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Workmode = strWorkmode;
						}));

						//Files save//
						Thread workmodeSaveThread = null;
						// Turns ids 61..64 back into 1..4 to pick the matching saver on the main
						// window; any other id returns without saving, after the display has
						// already been updated.
						switch (selectFWIDNum - 60)
						{
							case 1:
								workmodeSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWWorkmodeToFile);
								break;
							case 2:
								workmodeSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWWorkmodeToFile);
								break;
							case 3:
								workmodeSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWWorkmodeToFile);
								break;
							case 4:
								workmodeSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWWorkmodeToFile);
								break;
							default:
								return;
						}
						// A background thread does not keep the process alive on exit, and each
						// reply starts its own thread, which is given the shared fwData object
						// rather than a copy of the values.
						workmodeSaveThread.IsBackground = true;
						workmodeSaveThread.Start(fwData);
					}

					break;
				case GET_CURRENT:
					{
						if (dataLength != CURRENT_RESPONSE_LENGTH)
							break;

						UInt16 temp = (UInt16)(((UInt16)(commandValidData[0] << 8)) | ((UInt16)commandValidData[1]));

						// Current arrives in 0.25 steps; raw 16 gives 4.0.
						double douCurrent = temp * 0.25;

						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Current = douCurrent;
						}));

						//Files save//
						Thread CurrentSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								CurrentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWCurrentToFile);
								break;
							case 2:
								CurrentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWCurrentToFile);
								break;
							case 3:
								CurrentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWCurrentToFile);
								break;
							case 4:
								CurrentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWCurrentToFile);
								break;
							default:
								return;
						}
						CurrentSaveThread.IsBackground = true;
						CurrentSaveThread.Start(fwData);
					}

					break;
				case GET_MOMENT:
					{
						if (dataLength != MOMENT_RESPONSE_LENGTH)
							break;

						UInt16 temp = (UInt16)(((UInt16)(commandValidData[0] << 8)) | ((UInt16)commandValidData[1]));

						// Moment arrives in 0.001 steps; raw 1500 gives 1.5.
						double douMomnet = temp * 0.001;

						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Momnent = douMomnet;
						}));

						//Files save//
						Thread MomentSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								MomentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWMomentToFile);
								break;
							case 2:
								MomentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWMomentToFile);
								break;
							case 3:
								MomentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWMomentToFile);
								break;
							case 4:
								MomentSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWMomentToFile);
								break;
							default:
								return;
						}
						MomentSaveThread.IsBackground = true;
						MomentSaveThread.Start(fwData);
					}

					break;
				case GET_SPEED:
					{
						if (dataLength != SPEED_RESPONSE_LENGTH)
							break;

						// Speed is shown as the raw unsigned 16-bit value with no scaling.
						UInt16 uSpeed = (UInt16)(((UInt16)(commandValidData[0] << 8)) | ((UInt16)commandValidData[1]));

						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Speed = uSpeed;
						}));

						//Files save//
						Thread SpeedSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								SpeedSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWSpeedToFile);
								break;
							case 2:
								SpeedSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWSpeedToFile);
								break;
							case 3:
								SpeedSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWSpeedToFile);
								break;
							case 4:
								SpeedSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWSpeedToFile);
								break;
							default:
								return;
						}
						SpeedSaveThread.IsBackground = true;
						SpeedSaveThread.Start(fwData);
					}

					break;
				case GET_TEMPERATURE:
					{
						if (dataLength != TEMPERATURE_RESPONSE_LENGTH)
							break;

						// Read as signed 16 bits, so a set high bit yields a negative value; 0xFF
						// 0xFF gives -1.
						Int16 sValueOfADC = (Int16)(((Int16)(commandValidData[0] << 8)) | ((Int16)commandValidData[1]));

						// Raw 1280 gives 1280 * 2.43 / 4096 = 0.759375, minus 0.776 is -0.016625,
						// divided by 0.00286 is about -5.81.
						double temperature1 = ((sValueOfADC * 2.43 / 4096 - 0.776) / 0.00286); // 温度值

						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Temperature = temperature1;
						}));

						//Files save//
						Thread TemperatureSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								TemperatureSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWTemperatureToFile);
								break;
							case 2:
								TemperatureSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWTemperatureToFile);
								break;
							case 3:
								TemperatureSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWTemperatureToFile);
								break;
							case 4:
								TemperatureSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWTemperatureToFile);
								break;
							default:
								return;
						}
						TemperatureSaveThread.IsBackground = true;
						TemperatureSaveThread.Start(fwData);
					}

					break;
				case GET_WORK_STATE:
					{
						if (dataLength != WORK_STATE_RESPONSE_LENGTH)
							break;

						// Five big-endian 16-bit fields in the order mode, current, moment, speed
						// and temperature, each decoded with the same rules as its single query.
						UInt16 udoutemp1 = (UInt16)(((UInt16)(commandValidData[0] << 8)) |
													   ((UInt16)commandValidData[1]));

						string strWorkmode = null;

						switch (udoutemp1)
						{
							case 0:
								strWorkmode = "热待机模式";
								break;
							case 1:
								strWorkmode = "电流模式";
								break;
							case 2:
								strWorkmode = "力矩模式";
								break;
							case 3:
								strWorkmode = "转速模式";
								break;
							default:
								strWorkmode = "其他";
								break;
						}

						strWorkmode += udoutemp1;

						// The same variable is reused for each unsigned field once the previous
						// one has been converted.
						udoutemp1 = (UInt16)(((UInt16)(commandValidData[2] << 8)) |
													   ((UInt16)commandValidData[3]));

						double douCurrent = udoutemp1 * 0.25;

						udoutemp1 = (UInt16)(((UInt16)(commandValidData[4] << 8)) |
													   ((UInt16)commandValidData[5]));

						double douMomnet = udoutemp1 * 0.001;

						udoutemp1 = (UInt16)(((UInt16)(commandValidData[6] << 8)) |
													   ((UInt16)commandValidData[7]));

						UInt16 uSpeed = udoutemp1;

						Int16 sValueOfADC = (Int16)(((Int16)(commandValidData[8] << 8)) |
													   ((Int16)commandValidData[9]));

						double temperature1 = ((sValueOfADC * 2.43 / 4096 - 0.776) / 0.00286); // 温度值
						
						// All five values are set in one UI call, so the display and the save
						// thread see one consistent reply.
						Dispatcher.Invoke((Action)(() =>
						{
							fwData.Workmode = strWorkmode;
							fwData.Current = douCurrent;
							fwData.Momnent = douMomnet;
							fwData.Speed = uSpeed;
							fwData.Temperature = temperature1;
						}));

						//Files save//
						Thread WorkStateSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								WorkStateSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWWorkStateToFile);
								break;
							case 2:
								WorkStateSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWWorkStateToFile);
								break;
							case 3:
								WorkStateSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWWorkStateToFile);
								break;
							case 4:
								WorkStateSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWWorkStateToFile);
								break;
							default:
								return;
						}
						WorkStateSaveThread.IsBackground = true;
						WorkStateSaveThread.Start(fwData);
					}

					break;
				case GET_SYSTEM_DATA:
					{
						if (dataLength != SYSTEM_DATA_RESPONSE_LENGTH)
							break;

						// A 24-bit serial number from bytes 0 to 2; 0x01 0x02 0x03 gives 0x010203,
						// which is 66051.
						UInt32 udouSerialNum = (UInt32)(((UInt32)(commandValidData[0] << 16)) |
													  ((UInt16)(commandValidData[1] << 8)) |
													  commandValidData[2]);

						// Byte 3 is an offset from 2000 and is shown as a four-digit number.
						UInt16 udouProductYear = (UInt16)(commandValidData[3] + 2000);

						// Byte 4 is printed as a plain number, so 7 appears as .7 with no leading
						// zero.
						string strProductTime = udouProductYear + "." + commandValidData[4];

						// A 16-bit start count from bytes 5 and 6.
						UInt32 udouStartNum = (UInt32)(((UInt32)(commandValidData[5] << 8)) |
													   commandValidData[6]);

						// A 24-bit working time from bytes 7 to 9, built the same way as the
						// serial number.
						UInt32 udouWorktime = (UInt32)(((UInt32)(commandValidData[7] << 16)) |
													   ((UInt16)(commandValidData[8] << 8)) |
													   commandValidData[9]);

						Dispatcher.Invoke((Action)(() =>
						{
							fwData.SerialNum = udouSerialNum;
							fwData.ProductTime = strProductTime;
							fwData.StartNum = udouStartNum;
							fwData.Worktime = udouWorktime;
						}));

						//Files save//
						Thread SystemDataSaveThread = null;
						switch (selectFWIDNum - 60)
						{
							case 1:
								SystemDataSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW1DecodeData.SaveFWSystemDataToFile);
								break;
							case 2:
								SystemDataSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW2DecodeData.SaveFWSystemDataToFile);
								break;
							case 3:
								SystemDataSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW3DecodeData.SaveFWSystemDataToFile);
								break;
							case 4:
								SystemDataSaveThread = new Thread(MainWindow.thisMainWindow.SaveFW4DecodeData.SaveFWSystemDataToFile);
								break;
							default:
								return;
						}
						SystemDataSaveThread.IsBackground = true;
						SystemDataSaveThread.Start(fwData);
					}

					break;
				default:
					break;
			}
		}

		#endregion

		#region 飞轮码值定义

		// 遥测帧标识 //
		public const byte GET_WORK_MODE = 0x10;
		public const byte GET_CURRENT = 0x11;
		public const byte GET_MOMENT = 0x12;
		public const byte GET_SPEED = 0x13;
		public const byte GET_TEMPERATURE = 0x14;
		public const byte GET_WORK_STATE = 0x15;
		public const byte GET_SYSTEM_DATA = 0x16;

		// 遥控帧标识 //
		public const byte SET_WORK_MODE = 0x00;
		public const byte SET_CURRENT = 0x01;
		public const byte SET_MOMENT = 0x02;
		public const byte SET_SPEED = 0x03;
		public const byte CLEAR_START_NUM = 0x04;

		//遥测帧长//
		public const byte WORK_MODE_RESPONSE_LENGTH = 2;
		public const byte CURRENT_RESPONSE_LENGTH = 2;
		public const byte MOMENT_RESPONSE_LENGTH = 2;
		public const byte SPEED_RESPONSE_LENGTH = 2;
		public const byte TEMPERATURE_RESPONSE_LENGTH = 2;
		public const byte WORK_STATE_RESPONSE_LENGTH = 10;
		public const byte SYSTEM_DATA_RESPONSE_LENGTH = 10;

		/// <summary>
		/// 0x10..0x16 are telemetry and 0x00..0x04 are telecontrol; codes in neither range, such as
		/// 0x05 or 0x17, are invalid.
		/// </summary>
		public static CommandType GetCommandType(byte commandCode)
		{
			CommandType commandType = CommandType.UnvalidCommand;

			if (commandCode >= GET_WORK_MODE && commandCode <= GET_SYSTEM_DATA)
			{
				commandType = CommandType.TelemetryCommand;
			}
			else if (commandCode >= SET_WORK_MODE && commandCode <= CLEAR_START_NUM)
			{
				commandType = CommandType.TelecontrolCommand;
			}

			return commandType;
		}

		/// <summary>
		/// Returns a display name for any of the twelve known codes; an unlisted code leaves the
		/// initial value unchanged.
		/// </summary>
		internal static string GetFWCommandNameString(byte commandCodeID)
		{
			string commandName = "";

			#region 飞轮遥测

			if (commandCodeID == GET_WORK_MODE)
				commandName = "获取飞轮工作模式";
			else if (commandCodeID == GET_CURRENT)
				commandName = "获取飞轮电流";
			else if (commandCodeID == GET_MOMENT)
				commandName = "获取飞轮力矩";
			else if (commandCodeID == GET_SPEED)
				commandName = "获取飞轮转速";
			else if (commandCodeID == GET_TEMPERATURE)
				commandName = "获取飞轮温度";
			else if (commandCodeID == GET_WORK_STATE)
				commandName = "获取飞轮工作状态";
			else if (commandCodeID == GET_SYSTEM_DATA)
				commandName = "获取飞轮系统遥测";

			#endregion

			#region 飞轮遥控

			else if (commandCodeID == SET_WORK_MODE)
				commandName = "设置飞轮工作模式";
			else if (commandCodeID == SET_CURRENT)
				commandName = "设置飞轮大小";
			else if (commandCodeID == SET_MOMENT)
				commandName = "设置飞轮力矩";
			else if (commandCodeID == SET_SPEED)
				commandName = "设置飞轮转速";
			else if (commandCodeID == CLEAR_START_NUM)
				commandName = "清除启动次数";

			#endregion

			return commandName;
		}

		#endregion

		/// <summary>
		/// Static, so one mutex serialises queue access across every instance of this view, even
		/// though each instance has its own queue.
		/// </summary>
		private static System.Threading.Mutex mutex_CAN_Data_Receive = new Mutex();
		/// <summary>
		/// Holds received bytes until they form a whole frame, so a frame split across several
		/// receive calls is decoded once its last byte arrives.
		/// </summary>
		private Queue<byte> receive_Queue_CAN_Data = new Queue<byte>();

		/// <summary>
		/// Shared by the bound controls, the set handlers, the decoder and the save threads; the
		/// decoder changes it only through the dispatcher.
		/// </summary>
		public FWData fwData = new FWData();

		/// <summary>
		/// Set only in the constructor to 61..64, and used as the CAN target id and to choose the
		/// saver.
		/// </summary>
		public byte selectFWIDNum = 0;
	}
}
