namespace VCapStream.Properties {
    /// <summary>
    ///   文字列のローカライズなどを行うための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("VCapStream.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static System.Drawing.Bitmap Call {
            get {
                object obj = ResourceManager.GetObject("Call", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string IDS_ABOUT_MENU {
            get {
                return ResourceManager.GetString("IDS_ABOUT_MENU", resourceCulture);
            }
        }
        internal static string IDS_AUDIO_FILE {
            get {
                return ResourceManager.GetString("IDS_AUDIO_FILE", resourceCulture);
            }
        }
        internal static string IDS_AUDIO_FILE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("IDS_AUDIO_FILE_OPEN_ERROR", resourceCulture);
            }
        }
        internal static string IDS_AUDIO_INPUT_DEVICE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_AUDIO_INPUT_DEVICE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_AUDIO_SAMPLE_RATE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_AUDIO_SAMPLE_RATE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_CALL_COMMING_MSG {
            get {
                return ResourceManager.GetString("IDS_CALL_COMMING_MSG", resourceCulture);
            }
        }
        internal static string IDS_CALL_COMMING_TITLE {
            get {
                return ResourceManager.GetString("IDS_CALL_COMMING_TITLE", resourceCulture);
            }
        }
        internal static string IDS_CALL_TO_SERVER {
            get {
                return ResourceManager.GetString("IDS_CALL_TO_SERVER", resourceCulture);
            }
        }
        internal static string IDS_CAMERA_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_CAMERA_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_CANNOT_CONNECT {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CONNECT", resourceCulture);
            }
        }
        internal static string IDS_CANNOT_CONNECT_CAMERA {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CONNECT_CAMERA", resourceCulture);
            }
        }
        internal static string IDS_CANNOT_CONNECT_MICROPHONE {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CONNECT_MICROPHONE", resourceCulture);
            }
        }
        internal static string IDS_CANNOT_CONNECT_SERVER {
            get {
                return ResourceManager.GetString("IDS_CANNOT_CONNECT_SERVER", resourceCulture);
            }
        }
        internal static string IDS_CONNECT_CLIENT_MSG {
            get {
                return ResourceManager.GetString("IDS_CONNECT_CLIENT_MSG", resourceCulture);
            }
        }
        internal static string IDS_CONNECT_CLIENT_TITLE {
            get {
                return ResourceManager.GetString("IDS_CONNECT_CLIENT_TITLE", resourceCulture);
            }
        }
        internal static string IDS_DISCONNECT_FROM_SERVER {
            get {
                return ResourceManager.GetString("IDS_DISCONNECT_FROM_SERVER", resourceCulture);
            }
        }
        internal static string IDS_DRAW_BITMAP_ERROR {
            get {
                return ResourceManager.GetString("IDS_DRAW_BITMAP_ERROR", resourceCulture);
            }
        }
        internal static string IDS_EDIT_LINE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_EDIT_LINE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_FILE_EXTRACT_ERROR {
            get {
                return ResourceManager.GetString("IDS_FILE_EXTRACT_ERROR", resourceCulture);
            }
        }
        internal static string IDS_FILE_MARGE_ERROR {
            get {
                return ResourceManager.GetString("IDS_FILE_MARGE_ERROR", resourceCulture);
            }
        }
        internal static string IDS_FRAME_RATE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_FRAME_RATE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_FRAME_SIZE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_FRAME_SIZE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_HOST_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_HOST_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_INSERT_LINE_NOT_SELECTED {
            get {
                return ResourceManager.GetString("IDS_INSERT_LINE_NOT_SELECTED", resourceCulture);
            }
        }
        internal static string IDS_INVALID_SERVER_PORT {
            get {
                return ResourceManager.GetString("IDS_INVALID_SERVER_PORT", resourceCulture);
            }
        }
        internal static string IDS_IP_ADDRESS {
            get {
                return ResourceManager.GetString("IDS_IP_ADDRESS", resourceCulture);
            }
        }
        internal static string IDS_NOTE {
            get {
                return ResourceManager.GetString("IDS_NOTE", resourceCulture);
            }
        }
        internal static string IDS_PORT_NO {
            get {
                return ResourceManager.GetString("IDS_PORT_NO", resourceCulture);
            }
        }
        internal static string IDS_SAME_NAME_WAVE_FILE_EXIST {
            get {
                return ResourceManager.GetString("IDS_SAME_NAME_WAVE_FILE_EXIST", resourceCulture);
            }
        }
        internal static string IDS_SELECT_AUDIO_FILE_TP_PLAY {
            get {
                return ResourceManager.GetString("IDS_SELECT_AUDIO_FILE_TP_PLAY", resourceCulture);
            }
        }
        internal static string IDS_SELECT_SERVER_HOST {
            get {
                return ResourceManager.GetString("IDS_SELECT_SERVER_HOST", resourceCulture);
            }
        }
        internal static string IDS_SELECT_SNAPSHOT_SAVE_FOLDER {
            get {
                return ResourceManager.GetString("IDS_SELECT_SNAPSHOT_SAVE_FOLDER", resourceCulture);
            }
        }
        internal static string IDS_SELECT_VIDEO_FILE_TP_PLAY {
            get {
                return ResourceManager.GetString("IDS_SELECT_VIDEO_FILE_TP_PLAY", resourceCulture);
            }
        }
        internal static string IDS_SELECT_VIDEO_SAVE_FOLDER {
            get {
                return ResourceManager.GetString("IDS_SELECT_VIDEO_SAVE_FOLDER", resourceCulture);
            }
        }
        internal static string IDS_SELECTED_MULTI_LINE {
            get {
                return ResourceManager.GetString("IDS_SELECTED_MULTI_LINE", resourceCulture);
            }
        }
        internal static string IDS_SERVER_CONNECTED {
            get {
                return ResourceManager.GetString("IDS_SERVER_CONNECTED", resourceCulture);
            }
        }
        internal static string IDS_SERVER_HOST_NAME_EMPTY {
            get {
                return ResourceManager.GetString("IDS_SERVER_HOST_NAME_EMPTY", resourceCulture);
            }
        }
        internal static string IDS_SERVER_INFO_EDIT {
            get {
                return ResourceManager.GetString("IDS_SERVER_INFO_EDIT", resourceCulture);
            }
        }
        internal static string IDS_VIDEO_FILE_OPEN_ERROR {
            get {
                return ResourceManager.GetString("IDS_VIDEO_FILE_OPEN_ERROR", resourceCulture);
            }
        }
        internal static string IDS_WRITE_VIDEO_FRAME_ERROR {
            get {
                return ResourceManager.GetString("IDS_WRITE_VIDEO_FRAME_ERROR", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap Rec {
            get {
                object obj = ResourceManager.GetObject("Rec", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Ring {
            get {
                object obj = ResourceManager.GetObject("Ring", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Snap {
            get {
                object obj = ResourceManager.GetObject("Snap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Spk {
            get {
                object obj = ResourceManager.GetObject("Spk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Start {
            get {
                object obj = ResourceManager.GetObject("Start", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap Stop {
            get {
                object obj = ResourceManager.GetObject("Stop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Icon VCapStream {
            get {
                object obj = ResourceManager.GetObject("VCapStream", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        internal static System.Drawing.Bitmap VCapStreamImg {
            get {
                object obj = ResourceManager.GetObject("VCapStreamImg", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
