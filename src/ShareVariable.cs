/*
 * Holds the app's fixed text as compile-time constants: the Thai dialog messages, button labels, a
 * clipboard notice, default key names, debug login values and one reward name. Nothing here has
 * state or behaviour, so any class can read these values directly without creating an instance.
 * Because they are const, their values are copied into each use when compiled, and changing one
 * means rebuilding whatever reads it.
 */
using UnityEngine;

public class ShareVariable
{
    /// <summary>
    /// The dialog title, confirm and cancel labels are shared by all the messages below.
    /// DIALOG_REQUEST_BOARD_FAILED and DIALOG_EVENT_END hold the same text but are separate
    /// constants, so editing one leaves the other unchanged.
    /// </summary>
    public const string DIALOG_TITLE = "แจ้งเตือน";
    public const string DIALOG_CONFIRM = "ตกลง";
    public const string DIALOG_CANCEL = "ยกเลิก";
    public const string DIALOG_EMPTY_EXEID = "กรุณากรอก EXE ID";
    public const string DIALOG_EMPTY_PASSWORD = "กรุณากรอกรหัสผ่าน";
    public const string DIALOG_EMPTY_FILL = "กรุณากรอกข้อมูลให้ครบ";
    public const string DIALOG_LOGOUT_CONFIRM = "ยืนยันการออกจากระบบ?";
    public const string DIALOG_CONFIRM_OUTGAME  = "ยืนยันการออกจากเกมหรือไม่?";
    public const string DIALOG_LOGOUT_SUCCESSFULL = "ออกจากระบบเรียบร้อย";
    public const string DIALOG_TIME_INVALID = "ยังไม่ถึงเวลาร่วมกิจกรรมนี้";
    public const string DIALOG_ANSWER_INCORRECT = "คุณกดตัวเลข BINGO ไม่ถูกต้อง";
    public const string DIALOG_SOCKET_ERROR = "ไม่สามารถเข้าเล่นได้ในขณะนี้";
    public const string DIALOG_BOOTH_NOT_PASS = "คุณยังไม่ผ่านกิจกรรมนี้";
    public const string DIALOG_INVARLID_LOGIN = "Username หรือ Password ผิด";
    public const string DIALOG_REQUEST_FAILED = "เกิดข้อผิดพลาดขึ้น ลองใหม่อีกครั้ง";
    public const string DIALOG_REQUEST_BOARD_FAILED = "กิจกรรมสิ้นสุดแล้ว";
    public const string DIALOG_EVENT_STARTED = "หมดเวลาสร้างใบ BINGO แล้ว";
    public const string DIALOG_EVENT_END = "กิจกรรมสิ้นสุดแล้ว";
    public const string DIALOG_EVENT_SERVER_DISCONNECTED = "ถูกตัดขาดจากเซิฟเวอร์";
    public const string DIALOG_WAS_BINGO = "คุณ BINGO แล้ว";
    public const string DIALOG_UNAUTHORIZED = "ไอดีหมดอายุการใช้งาน กรุณาเข้าสู่ระบบใหม่อีกครั้ง";
    public const string DIALOG_TIMEOUT_CONNECTION = "เกิดปัญหากับการเชื่อมต่อ";
    public const string DIALOG_RECEIVE_ITEM_FOR_ROUND = "คุณได้รับ ITEM CODE สามารถตรวจสอบได้ที่ประวัติการรับ ITEM CODE";
    public const string DIALOG_CANNOT_CREATE_BOARD = "หมดเวลาสร้างใบบิงโกในรอบนี้แล้ว สามารถร่วมเล่นได้อีกครั้งในรอบถัดไป";
    public const string DIALOG_NO_CONTENT = "ไม่พบข้อมูล";
    public const string DIALOG_CANT_CHANGE_GAME = "กิจกรรมได้เริ่มแล้ว ไม่สามารถเลือกเกมใหม่ได้";
    public const string DIALOG_CANT_PLAYGAME = "กิจกรรมได้เริ่มแล้ว ไม่สามารถเล่นได้";
    public const string DIALOG_WAS_PLAYED_OTHER_DEVICE = "กระดานนี้ได้ถูกสร้างบนเครื่องมือถือเครื่องอื่นแล้ว";
    public const string DIALOG_LOGIN_UNAUTHORIZED = "ไม่พบไอดีสำหรับใช้งาน";
    public const string DIALOG_INTERNAL_ERROR = "เกิดปัญหาในการเชื่อมต่อ";
    public const string DIALOG_CLOSE_SECTION = "ส่วนนี้ได้ทำการปิดใช้งานแล้ว";
    public const string DIALOG_ITEM_CODE_OUT_OF_STOCK = "ITEM CODE หมด";
    public const string DIALOG_TODAY_YOU_GOT_REDEEM = "วันนี้คุณรับ ไอเทมไปแล้ว!";
    /// <summary>
    /// The {0} is a format placeholder for the game name. With string.Format and a game named
    /// Classic, it yields the same sentence with Classic in place of {0}.
    /// </summary>
    public const string DIALOG_GAME_CONFIRM = "คุณต้องการเลือกเกม {0} หรือไม่?";

    public const string MESSAGE_COPY_TO_CLIPBOARD = "COPY TO CLIPBOARD!!";

    /// <summary>
    /// Each of these five constants holds its own name in lower camel case, as plain text such as
    /// "uid" or "accessToken".
    /// </summary>
    public const string UID_DEFAULT = "uid";
    public const string NAME_DEFAULT = "name";
    public const string AVATAR_DEFAULT = "avatar";
    public const string ACCESSTOKEN_DEFAULT = "accessToken";
    public const string REFRESHTOKEN_DEFAULT = "refreshToken";

    /// <summary>
    /// These are plain string constants like the rest, so they can be read from anywhere the class
    /// is visible.
    /// </summary>
    public const string DEBUG_USERNAME = "admin";
    public const string DEBUG_PASSWORD = "<debug-password>";

    /// <summary>
    /// This name is spelled RecieveStampReward, and any lookup that uses it must match that
    /// spelling exactly.
    /// </summary>
    public const string RECEIVE_STAMP_REWARD = "RecieveStampReward";
}
