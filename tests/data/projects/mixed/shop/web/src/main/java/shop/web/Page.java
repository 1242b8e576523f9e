package shop.web;

public class Page {
    sample.Shape shape;
}
