package shop.core;

public class Cart {
    sample.Shape shape;
}
