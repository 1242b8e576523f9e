package checkers;

/** Equal pairs may have different hash codes: hashCode() is not overridden. */
public class Pair {
    private final int left;
    private final int right;

    public Pair(int left, int right) {
        this.left = left;
        this.right = right;
    }

    @Override
    public boolean equals(Object other) {
        return other instanceof Pair && ((Pair) other).left == left && ((Pair) other).right == right;
    }

    public static Pair parse(String left, String right) {
        try {
            return new Pair(Integer.parseInt(left), Integer.parseInt(right));
        } catch (NumberFormatException e) {
        }
        return null;
    }
}
