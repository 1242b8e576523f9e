public class Hello {
    static final long BIG = 1234567890123L;
    static final double PI = 3.14159;
    String text = "a\u0000\uD83D\uDE00";

    int run(String s) {
        try {
            return Integer.parseInt(s);
        } catch (NumberFormatException e) {
            return -1;
        }
    }
}
