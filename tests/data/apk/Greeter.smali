# The apk's one class, as Java: package apk; public class Greeter { public String greet() { return "hello"; } }
.class public Lapk/Greeter;
.super Ljava/lang/Object;

.method public constructor <init>()V
    .registers 1
    invoke-direct {p0}, Ljava/lang/Object;-><init>()V
    return-void
.end method

.method public greet()Ljava/lang/String;
    .registers 2
    const-string v0, "hello"
    return-object v0
.end method
