/*
 * Passes Truncate straight through to the global StringHelper of the same name.
 */
namespace ZiMuTest.LocalBookUtil {
    /// <summary>
    /// 字符串工具：与全局StringHelper相同
    /// </summary>
    public static class StringHelper {
        public static string Truncate(string text, int maxLength) {
            return global::StringHelper.Truncate(text, maxLength);
        }
    }
}
