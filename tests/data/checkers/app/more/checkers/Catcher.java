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

    // jarchitect-falsepositive:Avoid complex methods
    public int grade(int score) {
        if (score > 90) {
            return 1;
        }
        if (score > 75) {
            return 2;
        }
        if (score > 50) {
            return 3;
        }
        return 4;
    }
}
