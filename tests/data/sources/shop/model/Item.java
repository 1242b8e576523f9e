package shop.model;

import java.util.List;

/**
 * An item of an order.
 */
public class Item extends Priced implements Comparable<Item> {
    private final String name;
    private int quantity, reserved;
    // jarchitect-falsepositive:FieldsOnlySet
    // kept for the catalogue
    protected List<String> tags;

    public Item(String name) {
        this.name = name;
    }

    /* Never negative. */
    public int available() {
        int left = quantity - reserved;
        if (left < 0 || reserved < 0) {
            return 0;
        }
        return left;
    }

    public double total(int count) {
        return count > available() ? price * available() : price * count;
    }

    public int compareTo(Item other) {
        return name.compareTo(other.name);
    }
}
