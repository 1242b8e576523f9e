package metrics;

public final class Counter {
    private int count;

    public void add(int n) {
        if (n > 0) {
            count += n;
        } else if (n < 0) {
            count -= n;
        }
    }

    public int get() {
        return count;
    }
}
