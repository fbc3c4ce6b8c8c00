/*
 * Configures, opens, closes and writes to a SerialPort and reads framed replies from it.
 * ReadPacket appends the waiting bytes to a buffer kept between calls, drops leading bytes until
 * one can start a reply, and returns the whole buffer once enough has arrived. ClearBuffer starts
 * that buffer over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Reflection;
using System.Threading;

namespace SerialPorts {
	internal class SerialPortHelper {
		private List<byte> receiveBuffer = new List<byte>( 110 );

		public void ConfigurePort( SerialPort port, string portName, int baudRate ) {
			port.PortName = portName;
			port.BaudRate = baudRate;
		}

		public string[] GetAvailablePorts() {
			string[] ports = SerialPort.GetPortNames();

			if( ports.Length == 0 ) {
				// With no ports, a single placeholder entry is returned instead of an empty array.
				return new string[] { "可用串口" };
			}
			else {
				// Sorts by the first digit run in each name, so COM2 comes before COM10 rather
				// than after it as in text order.
				ports = ports.OrderBy( name => int.Parse( Regex.Match( name, @"\d+" ).Value ) ).ToArray();
				return ports;
			}
		}

		public bool OpenPort( SerialPort port ) {
			try {
				if( !port.IsOpen ) {
					port.Open();
					// Mono never raises DataReceived on Linux, so a thread raises it there.
					if( Type.GetType( "Mono.Runtime" ) != null ) {
						new Thread( () => RaiseDataReceived( port ) ) { IsBackground = true }.Start();
					}
				}

				return true;
			}
			catch {
				IAPTool.Mymessabox.appears( Localization.LocalizationHelper.Translate( "打开串口" ) + "失败" );
				return false;
			}
		}

		/// <summary>
		/// Raises the port's own DataReceived whenever bytes wait, while the port stays open.
		/// </summary>
		private static void RaiseDataReceived( SerialPort port ) {
			// Looks up the non-public OnDataReceived and builds one event-args object that every
			// raise reuses.
			MethodInfo raise = typeof( SerialPort ).GetMethod( "OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof( SerialDataReceivedEventArgs ) }, null );
			object args = Activator.CreateInstance( typeof( SerialDataReceivedEventArgs ), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { SerialData.Chars }, null );
			while( port.IsOpen ) {
				int waiting;
				try {
					waiting = port.BytesToRead;
				}
				catch( InvalidOperationException ) {
					return; // closed meanwhile
				}
				if( waiting > 0 ) {
					raise.Invoke( port, new[] { args } );
				}
				else {
					Thread.Sleep( 10 );
				}
			}
		}

		public bool ClosePort( SerialPort port ) {
			try {
				if( port.IsOpen ) {
					port.Close();
				}

				return true;
			}
			catch {
				return false;
			}
		}

		public void WriteData( SerialPort port, byte[] buffer, int offset, int count ) {
			port.Write( buffer, offset, count );
		}

		public byte[] ReadPacket( SerialPort port ) {
			int available = port.BytesToRead;
			byte[] received = new byte[ available ];
			port.Read( received, 0, available );
			receiveBuffer.AddRange( received );

			while( receiveBuffer.Count >= 4 ) {
				if( receiveBuffer[ 0 ] == 0xF8 ) {
					// Bytes 2 and 3 hold a big-endian length; 0x00, 0x0A gives 10, so the packet
					// waits until 15 bytes are buffered.
					int length = receiveBuffer[ 2 ];
					length <<= 8;
					length += receiveBuffer[ 3 ];

					// A length over 50 drops the leading byte and ends this call; the remaining
					// bytes are scanned on the next call.
					if( length > 50 ) {
						receiveBuffer.RemoveAt( 0 );
						break;
					}

					if( receiveBuffer.Count < length + 5 ) {
						break;
					}

					// The whole buffer is returned, including any bytes past the frame, and unread
					// input on the port is discarded.
					byte[] packet = new byte[ receiveBuffer.Count ];
					receiveBuffer.CopyTo( 0, packet, 0, packet.Length );
					receiveBuffer.RemoveRange( 0, receiveBuffer.Count );
					port.DiscardInBuffer();
					return packet;
				}
				else if( receiveBuffer[ 0 ] == IAPTool.Form1.GetDeviceID ) {
					// A reply starting with the device ID is returned once at least 6 bytes are
					// buffered.
					if( receiveBuffer.Count < 6 ) {
						break;
					}

					byte[] response = new byte[ receiveBuffer.Count ];
					receiveBuffer.CopyTo( 0, response, 0, response.Length );
					receiveBuffer.RemoveRange( 0, receiveBuffer.Count );
					port.DiscardInBuffer();
					return response;
				}
				else {
					receiveBuffer.RemoveAt( 0 );
				}
			}

			return null;
		}

		public void ClearBuffer() {
			receiveBuffer = new List<byte>( 110 );
		}
	}
}
