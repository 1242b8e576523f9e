package sample;

public abstract class Shape {
    protected String name;

    public abstract double area();

    public String getName() {
        return name;
    }
}
