/*
 * Keeps one gamepad's state as two analog stick vectors and three button sets: held now, newly
 * pressed this update, and held in both this and the previous update. A subclass's update fills
 * them once per call: ILXPAD_Vita polls the device pad, and ILXPAD_Net asks a server over TCP with
 * a one-byte request and a 24-byte reply. Both keep the previous raw bit mask to derive the new
 * and repeat masks, then decode each mask with the bit order of its source. For ILXPAD_Net, start
 * must connect before update does anything, and stop ends the session.
 */
using System;
using Sce.PlayStation.Core.Input;
using System.Net;
using System.Net.Sockets;

namespace MisaZa
{

// LXPad emulates a PS4 style controller

public class ILXPAD {

    public Sce.PlayStation.Core.Vector2 LStick   = new Sce.PlayStation.Core.Vector2(0,0);
    public Sce.PlayStation.Core.Vector2 RStick   = new Sce.PlayStation.Core.Vector2(0,0);

    /// <summary>
    /// Cur holds every button down now, New only those that went down since the last update, and
    /// Repeat those down in both updates.
    /// </summary>
    public ILXGPBUTTONS Cur = new ILXGPBUTTONS();
    public ILXGPBUTTONS New = new ILXGPBUTTONS();
    public ILXGPBUTTONS Repeat = new ILXGPBUTTONS();

    public class ILXGPBUTTONS
    {
        public bool TRIANGLE,CIRCLE,CROSS,SQUARE,L2,R2,L1,R1,SELECT,START,L3,R3,LEFT,RIGHT,UP,DOWN,ENTER,BACK;
        /// <summary>
        /// Bit cursor that readbool consumes from the low end, so each decode must load it before
        /// its first readbool call.
        /// </summary>
        uint uval;
        bool readbool() {
            // Takes the lowest bit and shifts the rest down, so the order of readbool calls fixes
            // which bit maps to which button; for 0b101 the calls return true, false, true.
            bool temp = (uval&1u) != 0;
            uval >>= 1;
            return temp;
        }

        // used for both windows and net which use UWP codes

        public void decodeNet(uint uvalue) {
            // Bit 0 is CROSS through bit 15 DOWN; for 0x81 only CROSS and START (bit 7) are set,
            // so ENTER is also true.
            uval = uvalue;
            CROSS    = readbool();
            CIRCLE   = readbool();
            SQUARE   = readbool();
            TRIANGLE = readbool();
            L1       = readbool();
            R1       = readbool();
            SELECT   = readbool();
            START    = readbool();
            R2       = readbool();
            L2       = readbool();
            L3       = readbool();
            R3       = readbool();
            LEFT     = readbool();
            RIGHT    = readbool();
            UP       = readbool();
            DOWN     = readbool();
            // ENTER and BACK are aliases set after the bits are read, so they follow START and
            // SELECT in this layout.
            ENTER    = START;
            BACK     = SELECT;
        }

        public void decodeVita(uint uvalue)
        {
            // Reads twelve bits: 0 to 3 are LEFT, UP, RIGHT, DOWN, then SQUARE, TRIANGLE, CIRCLE,
            // CROSS, START, SELECT, L1, R1.
            uval     = uvalue;
            LEFT     = readbool();
            UP       = readbool();
            RIGHT    = readbool();
            DOWN     = readbool();
            SQUARE   = readbool();
            TRIANGLE = readbool();
            CIRCLE   = readbool();
            CROSS    = readbool();
            START    = readbool();
            SELECT   = readbool();
            L1       = readbool();
            R1       = readbool();	        // no back buttons on vita
            // These four are forced off in every set this decode fills, whatever the higher bits
            // hold.
            L2 = false;
            R2 = false;
            L3 = false;
            R3 = false;
            // In this layout ENTER follows CROSS and BACK follows CIRCLE.
            ENTER    = CROSS;
            BACK     = CIRCLE;
        }
    }

    /// <summary>
    /// The base methods do nothing, so a plain ILXPAD keeps zero sticks and all buttons released.
    /// </summary>
    public virtual void update(){
    }


    public virtual void start(){
    }

    public virtual void stop(){
    }

}

// Vita class reads the pad directly

public class ILXPAD_Vita : ILXPAD{
	/// <summary>
	/// Raw mask from the previous update; it starts at 0, so the first update reports every held
	/// button as new.
	/// </summary>
	uint buttons;

    public override void update()
    {
        GamePadData state = GamePad.GetData(0);
        LStick.X = state.AnalogLeftX;
        LStick.Y = state.AnalogLeftY;
        RStick.X = state.AnalogRightX;
        RStick.Y = state.AnalogRightY;

        uint temp = (uint)state.Buttons;
        // With previous 0b0011 and current 0b0110, New is 0b0100 and Repeat is 0b0010; the mask is
        // stored before decoding for the next call.
        uint New    = temp & ~buttons;
        uint Repeat = temp & buttons;
        buttons     = temp;
        Cur   .decodeVita(temp);
        this.New   .decodeVita(New);
        this.Repeat.decodeVita(Repeat);
    }
    
}

// NET class reads the pad from a server running on a PC
// the server is currently hard-coded to use an XBOX360 controler which we translate 
// to a PS4 enable controller layout

public class ILXPAD_Net : ILXPAD{

    Socket socket;
    byte[] obuf = new byte[1];
    /// <summary>
    /// Reply layout: int32 length, four floats for the sticks, uint32 button mask, 24 bytes in all.
    /// </summary>
    byte[] ibuf = new byte[24];

	uint buttons;

    public override void update()
    {
        // Without a connection the stick and button values stay as the last successful update left
        // them.
        if (socket == null) {
            return;
        }
        obuf[0] = (byte)'i';    // send the command code which is currently a command to process and return gamepad state
        socket.Send(obuf);
        socket.Receive(ibuf);   // read in the reply
        int retSize = BitConverter.ToInt32(ibuf, 0);
        // The reply's first four bytes must equal the 24-byte buffer size; on a mismatch stop
        // closes the connection, so later updates return at once.
        if (retSize != ibuf.Length) {
            Console.WriteLine("bad size returned: " + retSize);
            stop();
            return;
        }
        LStick.X = BitConverter.ToSingle(ibuf, 4);
        LStick.Y = BitConverter.ToSingle(ibuf, 8);
        RStick.X = BitConverter.ToSingle(ibuf, 12);
        RStick.Y = BitConverter.ToSingle(ibuf, 16);

        // The button mask is decoded with decodeNet, bit 0 being CROSS.
        uint temp = BitConverter.ToUInt32(ibuf, 20); // the rest are buttons

        uint New    = temp & ~buttons;
        uint Repeat = temp & buttons;
        buttons     = temp;
        Cur   .decodeNet(temp);
        this.New   .decodeNet(New);
        this.Repeat.decodeNet(Repeat);
    }

    public override void start(){
        IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse("127.0.0.1"),1777);
        Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

        // If Connect throws, socket stays null and update becomes a no-op until start succeeds.
        try {
            sock.Connect(remoteEP);
            socket = sock;
        } catch (SocketException e) {
            Console.WriteLine("Unable to connect to Gamepad server.");
            Console.WriteLine (e.ToString());
            sock.Close();
            socket = null;
        }
    }

    public override void stop(){
        // Returns at once when there is no connection, so a repeated stop is harmless.
        if (socket == null) {
            return;
        }
        // Tells the server the session ends before the socket is shut down and released.
        obuf[0] = (byte)'s';
        socket.Send(obuf);

        socket.Shutdown(SocketShutdown.Both);
        socket.Close();
        socket.Dispose();
        socket = null;
    }
    
}

}
