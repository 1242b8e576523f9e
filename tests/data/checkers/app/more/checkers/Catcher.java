package checkers;

/** Swallows the exception that parsing throws. */
public class Catcher {
    public int parse(String text) {
        try {
            return Integer.parseInt(text);
        } catch (NumberFormatException e) {
        }
        return 0;
    }
}
