package app;

public class Draft {
    int lines;
}
