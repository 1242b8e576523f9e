package store;

// Removed in v2.
public class Legacy {
    public int convert(int value) {
        return value * 2;
    }

    public int revert(int value) {
        return value / 2;
    }
}
