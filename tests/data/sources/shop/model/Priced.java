package shop.model;

/** Something sold at a price. */
public abstract class Priced {
    protected double price;

    public abstract double total(int count);
}
