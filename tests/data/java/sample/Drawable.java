package sample;

public interface Drawable {
    void draw();
}
