/*
 * Opens the device's mail app with a support message ready to send. goMailer builds a subject and
 * a body that begins with a prompt, then blank lines for the user, then a block with a fixed
 * product label, verNum and device details from SystemInfo, and sends both through a mailto URL.
 */
using UnityEngine;

public class openMailerScript : MonoBehaviour {

    private const string MAIL_ADDRESS = "support@contact.example";
    private const string NEW_LINE_STRING = "\n";
    private const string MAIN_STRING = "お名前、ご連絡先、お問合せ内容を明記のうえご連絡ください。";
    private const string CAUTION_STATEMENT = "——— 以下の内容は変更しないで送信してください ―――";
    private const string PRODUCT_NAME = "PrironoTouch ver. VR PAC-MAN";
    private const string SUBJECT_STRING = "「VR PAC-MAN」に関するお問合せ";

    /// <summary>
    /// verNum is inserted as it stands on its own line; if it is empty, that line is blank.
    /// </summary>
    public string verNum;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void goMailer()
    {

        string subject = SUBJECT_STRING;
        // Six line breaks leave empty lines between the prompt and the caution line for the user
        // to write in.
        string body = MAIN_STRING + NEW_LINE_STRING + NEW_LINE_STRING + NEW_LINE_STRING + NEW_LINE_STRING + NEW_LINE_STRING + NEW_LINE_STRING;

        body += CAUTION_STATEMENT + NEW_LINE_STRING;
        body += PRODUCT_NAME + NEW_LINE_STRING;
        body += verNum + NEW_LINE_STRING;

        //端末情報
        body += "DeviceModel  : " + SystemInfo.deviceModel + NEW_LINE_STRING;
        body += "DeviceName   : " + SystemInfo.deviceName + NEW_LINE_STRING;
        body += "DeviceType   : " + SystemInfo.deviceType + NEW_LINE_STRING;
        body += "OS           : " + SystemInfo.operatingSystem + NEW_LINE_STRING;
        body += "MemorySize   : " + SystemInfo.systemMemorySize + NEW_LINE_STRING;
        body += "GMemorySize  : " + SystemInfo.graphicsMemorySize + NEW_LINE_STRING;
        body += "SupportsGyro : " + SystemInfo.supportsGyroscope + NEW_LINE_STRING;
        body += "SupportsAcce : " + SystemInfo.supportsAccelerometer + NEW_LINE_STRING;
        body += "SupportsVibr : " + SystemInfo.supportsVibration + NEW_LINE_STRING;

        //メッセージ生成
        body = System.Uri.EscapeDataString(body);
        subject = System.Uri.EscapeDataString(subject);

        //Applicationを使用してメールアプリを起動
        Application.OpenURL("mailto:" + MAIL_ADDRESS + "?subject=" + subject + "&body=" + body);

    }
}
